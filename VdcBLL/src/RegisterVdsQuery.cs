/*
 * Registers a host that announces itself, either adding it as a new host or updating the stored
 * host whose cleaned unique id matches. ExecuteQueryCommand validates through CanDoAction, then
 * opens a read-uncommitted transaction scope and runs ExecuteRegisterVdsCommand. Under a
 * process-wide lock, that method renames hosts in a non-active status that hold the same host name
 * or name, decides from configured patterns whether the new host needs approval, and then adds or
 * updates it. Each add or update goes to Backend.RunAction on a thread-pool thread while the
 * caller blocks on an AutoResetEvent, and the result comes back through a shared field. The
 * outcome, plus the failure type recorded along the way, picks the audit log entry written at the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Transactions;
using VdcActions = VdcCommon.VdcAction;
using VdcQueries = VdcCommon.VdcQueries;
using VdcAction = VdcDAL.DbBroker.AuditLogHandling.AuditLogDirector;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Each instance serves one registration request. Its cached lookups, _error and
    /// _retValueThread are per-request state, and only _doubleRegistrationLock is shared between
    /// instances.
    /// </summary>
    internal class RegisterVdsQuery : QueriesCommandBase
    {
        /// <summary>
        /// Audit log subject for this request, built from the requested host id. Steps add the
        /// custom values VdsName1 and VdsName2 to it before WriteToAuditLog logs it.
        /// </summary>
        private AuditLogableBase _logable;
        /// <summary>
        /// Result handed back from WorkMethod to RunActionWithinThread. It is reset to null before
        /// each action, so an action that throws reads as null.
        /// </summary>
        private VdcActions.VdcReturnValueBase _retValueThread;
        /// <summary>
        /// Created unsignaled. WorkMethod sets it once per queued action, and the auto reset
        /// returns it to unsignaled for the next wait. It also serves as the lock object in
        /// RunActionWithinThread.
        /// </summary>
        private AutoResetEvent _autoEvent;
        /// <summary>
        /// Whitelist used by StrippedVdsUniqueId: ASCII letters, digits and the characters - . : _;
        /// every other character is dropped from the unique id.
        /// </summary>
        private const string validChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-.:_";
        /// <summary>
        /// Audit log type reported when the query fails. Each failing step sets it; if a failure
        /// happens without any step setting it, AuditLogTypeValue returns the enum's default value.
        /// </summary>
        private AuditLogType _error;
        /// <summary>
        /// Static, so ExecuteRegisterVdsCommand runs for one request at a time across all instances
        /// in the process. Two requests with the same unique id therefore cannot both find no
        /// existing host and both add one, because the lookup and the add happen inside the same
        /// lock.
        /// </summary>
        private static object _doubleRegistrationLock = new object();

        internal RegisterVdsQuery(VdcQueries.RegisterVdsParameters parameters)
            : base(parameters)
        {
            _logable = new AuditLogableBase(parameters.VdsId);
            this._autoEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Typed view of the parameters. The as-cast yields null for any other parameter type, and
        /// the members below dereference it without a check.
        /// </summary>
        private VdcQueries.RegisterVdsParameters RegisterVdsParametersValue
        {
            get { return Parameters as VdcQueries.RegisterVdsParameters; }
        }

        private string _strippedVdsUniqueId;
        /// <summary>
        /// Computed once and cached. Example: "00:1a:2B ab/c" becomes "00:1a:2Babc", because the
        /// space and the slash are not in validChars. A null VdsUniqueId throws on the Length
        /// access.
        /// </summary>
        private string StrippedVdsUniqueId
        {
            get
            {
                if (_strippedVdsUniqueId == null)
                {
                    StringBuilder result = new StringBuilder();
                    string vdsUniqueId = RegisterVdsParametersValue.VdsUniqueId;
                    for (int i = 0; i < vdsUniqueId.Length; i++)
                    {
                        char ch = vdsUniqueId[i];
                        if (validChars.IndexOf(ch) != -1)
                            result.Append(ch);
                    }
                    _strippedVdsUniqueId = result.ToString();
                }
                return _strippedVdsUniqueId;
            }
        }

        List<VDS> _vdssByUniqueId = null;
        /// <summary>
        /// Lazy and cached per instance. VdsInstaller.UpdateUniqueId is given the stripped id
        /// before the database is queried with it. ExecuteRegisterVdsCommand clears the cache under
        /// the lock so its add-or-update decision uses a fresh lookup.
        /// </summary>
        List<VDS> VdssByUniqueId
        {
            get
            {
                if (_vdssByUniqueId == null)
                {
                    VdsInstaller.UpdateUniqueId(StrippedVdsUniqueId);

                    _vdssByUniqueId = DbFacade.Instance.GetVdsByUniqueId(StrippedVdsUniqueId);
                }
                return _vdssByUniqueId;
            }
        }

        /// <summary>
        /// Fails with a message for an empty host name, for exactly one host with this unique id
        /// but a different host type, or for more than one host with this id. The checks run in
        /// that order and stop at the first failure. Any exception, such as one from the unique-id
        /// lookup, is logged and turned into a failure message instead of propagating.
        /// </summary>
        protected bool CanDoAction(out string errorMessage)
        {
            bool retVal = true;
            errorMessage = String.Empty;

            try
            {
                // Can not register VDS without host name.
                if (String.IsNullOrEmpty(RegisterVdsParametersValue.VdsHostName))
                {
                    errorMessage = "Cannot register Host - no Hostname address specified.";
                    retVal = false;
                }

                else if (VdssByUniqueId.Count == 1 && VdssByUniqueId[0].vds_type != RegisterVdsParametersValue.VdsType)
                {
                    errorMessage = "Cannot register Host - A host with the same unique id was found, but requested Host type does not match.";
                    retVal = false;
                }

                else if (VdssByUniqueId.Count > 1)
                {
                    // The same unique-id was used for more than one vds.
                    // This can only mean that the unique-id is ambigious.
                    errorMessage = "Cannot register Host - unique id is ambigious.";
                    retVal = false;
                }
            }
            catch (Exception e)
            {
                QLogger.Instance.Error("RegisterVdsQuery::CanDoAction: An exception has been thrown.", e);
                errorMessage = String.Format("Cannot register Host - An exception has been thrown: {0}", e.Message);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Flow: skip an already known power client, validate, then run the registration inside a
        /// transaction scope that is committed only when the registration reports success.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            //Asking to register a new host only if no host with the same unique ID was not found.
            if (VdssByUniqueId.Count == 1 && RegisterVdsParametersValue.VdsType == VDSType.PowerClient)
            {
                // A power client whose unique id already matches one host is left untouched. The
                // method returns before validation, so nothing is changed, no exception is thrown
                // and no audit entry is written.
                QLogger.Instance.InfoFormat("Cannot register Host {0} - A host with the same unique id was found.", RegisterVdsParametersValue.VdsHostName);
                return;
            }

            // Validate the operation can be executed
            string errorMessage;
            // Validation failures reach the caller as an exception carrying CanDoAction's message.
            if (!this.CanDoAction(out errorMessage))
            {
                QLogger.Instance.ErrorFormat("RegisterVdsQuery::ExecuteQueryCommand: CanDoAction failed: {0}", errorMessage);
                throw new Exception(errorMessage);
            }

            TransactionOptions retVal = new TransactionOptions();
            retVal.IsolationLevel = IsolationLevel.ReadUncommitted;
            // Actions started through RunActionWithinThread execute on thread-pool threads, where
            // this thread's ambient transaction is not current, so their writes are not enlisted
            // in this scope.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, retVal))
            {
                // Execute the command without a new transaction
                if (ExecuteWithoutTransaction())
                {
                    // If the command is completed successfully, commit the scope transaction.
                    // If not, the scope transaction will automatically rollback.
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Runs the registration and returns QueryReturnValue.Succeeded as the step chain left it;
        /// an exception is logged and yields false. The audit entry is written in finally, so every
        /// attempt that passed validation is logged, with the type from AuditLogTypeValue.
        /// </summary>
        protected bool ExecuteWithoutTransaction()
        {
            bool retVal = false;

            try
            {
                QLogger.Instance.Info("Running Command: RegisterVds");
                ExecuteRegisterVdsCommand();

                retVal = QueryReturnValue.Succeeded;
            }
            catch (Exception exception)
            {
                QLogger.Instance.Error("RegisterVdsQuery::ExecuteWithoutTransaction: An exception has been thrown.", exception);
            }
            finally
            {
                // Write to Audit Log
                WriteToAuditLog();
            }

            return retVal;
        }

        /// <summary>
        /// The whole registration runs under the static lock. QueryReturnValue.Succeeded is
        /// assigned only by the step chain near the end, so an exception before that point leaves
        /// it unchanged.
        /// </summary>
        protected void ExecuteRegisterVdsCommand()
        {
            lock (_doubleRegistrationLock)
            {
                // Drops the cached lookup so VdssByUniqueId queries again inside the lock. The
                // copy read by CanDoAction may be stale if another registration finished in
                // between.
                _vdssByUniqueId = null;

                if (Config.GetValue<bool>(ConfigValues.Debug))
                    QLogger.Instance.Debug("RegisterVdsQuery::ExecuteCommand - Entering");

                if (String.IsNullOrEmpty(RegisterVdsParametersValue.VdsName))
                {
                    // A missing name falls back to the raw unique id, not the stripped one, so
                    // characters outside validChars stay in the name.
                    RegisterVdsParametersValue.VdsName = RegisterVdsParametersValue.VdsUniqueId;
                    if (Config.GetValue<bool>(ConfigValues.Debug))
                    {
                        QLogger.Instance.Debug("RegisterVdsQuery::ExecuteCommand - VdsName empty, using VdsUnique ID as name");
                    }
                }
                // Recorded after the fallback, so VdsName1 always holds the name actually used.
                _logable.AddCustomValue("VdsName1", RegisterVdsParametersValue.VdsName);

                if (Config.GetValue<bool>(ConfigValues.Debug) && RegisterVdsParametersValue.NetMask == null)
                        QLogger.Instance.Debug("RegisterVdsQuery::ExecuteCommand - NetMask null using empty string instead");
                
                // A null mask becomes empty, so both the add path and the update path pass a
                // non-null subnet mask.
                RegisterVdsParametersValue.NetMask = RegisterVdsParametersValue.NetMask ?? string.Empty;                

                //If that parameter is -1 than it should be taken from the web.config
                int vdsGroupIdToUse;
                // A value of -1 selects the configured default group for auto registration; any
                // other value is used as given.
                if (RegisterVdsParametersValue.VdsGroupId == -1)
                {
                    vdsGroupIdToUse = Config.GetValue<int>(ConfigValues.PowerClientAutoRegistrationDefaultVdsGroupID);

                    if(Config.GetValue<bool>(ConfigValues.Debug))
                        QLogger.Instance.DebugFormat("RegisterVdsQuery::ExecuteCommand - VdsGroupId recieved as -1, using PowerClientAutoRegistrationDefaultVdsGroupID: {0}", vdsGroupIdToUse);
                }
                else
                {
                    vdsGroupIdToUse = RegisterVdsParametersValue.VdsGroupId;
                }

                // Null leads Register to add a new host; otherwise the first host found with this
                // unique id is the one updated.
                VDS vdsByUniqueId = VdssByUniqueId.Count != 0 ? VdssByUniqueId[0] : null;

                if (Config.GetValue<bool>(ConfigValues.Debug) && vdsByUniqueId != null)
                {
                    QLogger.Instance.DebugFormat(
                        "RegisterVdsQuery::ExecuteCommand - found vds {0} with existing Unique Id {1}.  Will try to update existing vds"
                        , vdsByUniqueId.vds_id, vdsByUniqueId.UniqueId);
                }

				bool isPending;
				// The steps short-circuit, so a failing step skips the rest, and renames made by
				// an earlier step stay in place when a later step fails. Succeeded is true only
				// when all four steps return true. isPending is read only after
				// CheckAutoApprovalDefinitions has assigned it, which is why the compiler accepts
				// it uninitialized here.
				QueryReturnValue.Succeeded = HandleOldVdssWithSameHostName(vdsByUniqueId) &&
                                             HandleOldVdssWithSameName(vdsByUniqueId) &&
                                             CheckAutoApprovalDefinitions(out isPending) &&
											 Register(vdsByUniqueId, vdsGroupIdToUse, isPending);

                if (Config.GetValue<bool>(ConfigValues.Debug))
                {
                    QLogger.Instance.DebugFormat("RegisterVdsQuery::ExecuteCommand - Leaving Succeded value is {0}",
                                                 QueryReturnValue.Succeeded);
                }
            }
        }

        /// <summary>
        /// Runs a backend action synchronously on a thread-pool thread. It queues WorkMethod with
        /// the type and parameters, then blocks until WorkMethod signals. It returns null when the
        /// action threw, when queuing failed or when the backend returned null, and every caller
        /// treats null as failure.
        /// </summary>
        private VdcActions.VdcReturnValueBase RunActionWithinThread(VdcActions.VdcActionType actionType,
                                    VdcActions.VdcActionParametersBase actionParameters)
        {
            try
            {
                lock (_autoEvent)
                {
                    _retValueThread = null;

                    // Pass Action Type and Parameters of the Action to the thread.
                    ArrayList objects = new ArrayList();
                    objects.Add(actionType);
                    objects.Add(actionParameters);

                    ThreadPool.QueueUserWorkItem(new WaitCallback(WorkMethod), objects);

                    // Waits with no timeout. WorkMethod calls Set in its finally block, so the
                    // wait ends even when the action throws.
                    _autoEvent.WaitOne();
                }
            }
            catch (Exception exception)
            {
                QLogger.Instance.Error("RegisterVdsQuery::RunCommandWithinThread: An exception has been thrown.", exception);
            }

            return _retValueThread;
        }

        // Thread procedure
        private void WorkMethod(Object stateInfo)
        {
            try
            {
                // Unpacks the list in the order RunActionWithinThread built it: action type first,
                // parameters second.
                ArrayList objects = (ArrayList)stateInfo;
                VdcActions.VdcActionType actionType = (VdcActions.VdcActionType)objects[0];
                VdcActions.VdcActionParametersBase actionParameters = (VdcActions.VdcActionParametersBase)objects[1];

                // The result is stored before Set runs in finally, so the released caller reads it
                // after the action completes.
                _retValueThread = Backend.Instance.RunAction(actionType, actionParameters);
            }
            catch (Exception exception)
            {
                QLogger.Instance.Error("RegisterVdsQuery::WorkMethod [within thread]: An exception has been thrown.", exception);
            }
            finally
            {
                if (_autoEvent != null)
                {
                    // Signal the Parent thread once done.
                    _autoEvent.Set();
                }
            }
        }

		/// <summary>
		/// Adds a new host when none had this unique id, or otherwise updates the matched host. On
		/// failure it sets _error for the failed add or update and returns false. Both paths go
		/// through RunActionWithinThread with ForceSynconized set.
		/// </summary>
		private bool Register(VDS vdsByUniqueId, int vdsGroupId, bool IsPending)
        {

            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::Register(VDS, int, bool) - Entering");
            }

            bool retVal = true;
            if (vdsByUniqueId == null)
            {
                // A new host stores the stripped unique id along with the requested host name,
                // port, group, name, type and subnet mask. The virtualization flag comes from
                // configuration.
                VdsStatic vdsToAdd = new VdsStatic(RegisterVdsParametersValue.VdsHostName,
                                                    string.Empty,
                                                    StrippedVdsUniqueId,
                                                    RegisterVdsParametersValue.Port,
                                                    vdsGroupId, -1,
                                                    RegisterVdsParametersValue.VdsName,
                                                    Config.GetValue<bool>(ConfigValues.VirtualizationEnabled),
                                                    RegisterVdsParametersValue.VdsType,
                                                    RegisterVdsParametersValue.NetMask)
                                                    ;

                if (Config.GetValue<bool>(ConfigValues.Debug))
                {
                    QLogger.Instance.DebugFormat(
                                                "RegisterVdsQuery::Register(VDS, int, bool) - Will try now to add VDS from scrach; Name: {0}, Hostname: {1}, Unique: {2}, Port: {3},Subnet mask: {4}, IsPending: {5} with force synchronize"
                                                 , RegisterVdsParametersValue.VdsName
                                                 , RegisterVdsParametersValue.VdsHostName
                                                 , StrippedVdsUniqueId
                                                 , RegisterVdsParametersValue.Port
                                                 , RegisterVdsParametersValue.NetMask
                                                 , IsPending
                                                 )
                                                 ;
                }

				VdcActions.AddVdsActionParameters add = new VdcActions.AddVdsActionParameters(vdsToAdd, String.Empty, (VdsFencingOptions)null);
				// Carries the auto-approval result: true registers the host as pending approval,
				// and false registers it as automatically approved, as the success log below
				// reports.
				add.AddPending = IsPending;
				//Set ForceSync to true, since we are adding a new Vds from the scratch. 
				add.ForceSynconized = true;
                VdcActions.VdcReturnValueBase retValue = RunActionWithinThread(VdcActions.VdcActionType.AddVds, add);

                // Null means the action threw or returned nothing; either case counts as a failed
                // registration.
                if (retValue == null || retValue.Succeeded == false)
                {
                    QLogger.Instance.ErrorFormat(
                                                "RegisterVdsQuery::Register(VDS, int, bool) - Registration failed for vds - Name: {0}, Hostname: {1}, UniqueID: {2}, Subnet mask: {3}"
                                                , RegisterVdsParametersValue.VdsName
                                                , RegisterVdsParametersValue.VdsHostName
                                                , StrippedVdsUniqueId
                                                , RegisterVdsParametersValue.NetMask
                                                );
                    CaptureCommandErrorsToLogger(retValue, "RegisterVdsQuery::Register(VDS, int, bool)");
                    _error = AuditLogType.POWER_CLIENT_REGISTER_FAIL;
                    retVal = false;
                }
                else
                {
                    QLogger.Instance.InfoFormat(
                                                "RegisterVdsQuery::Register(VDS, int, bool) - Registered a new vds {3} - Name: {0}, Hostname: {1}, UniqueID: {2}"
                                                , RegisterVdsParametersValue.VdsName
                                                , RegisterVdsParametersValue.VdsHostName
                                                , StrippedVdsUniqueId
												, IsPending?"pending approval":"automatically approved"
                                                );
                }
            }
            else
            {
                // For an existing host only host name, port and subnet mask are changed on the
                // loaded record. The requested name, group and pending flag are not applied in
                // this branch.
                vdsByUniqueId.host_name = RegisterVdsParametersValue.VdsHostName;
                vdsByUniqueId.port = RegisterVdsParametersValue.Port;
                vdsByUniqueId.subnet_mask = RegisterVdsParametersValue.NetMask;

                if (Config.GetValue<bool>(ConfigValues.Debug))
                {
                    QLogger.Instance.DebugFormat(
                                                "RegisterVdsQuery::Register(VDS, int, bool) - Will try now to update VDS with existing unique id; Name: {0}, Hostname: {1}, Unique: {2}, Port: {3}, IsPending: {4} with force synchronize"
                                                 , RegisterVdsParametersValue.VdsName
                                                 , RegisterVdsParametersValue.VdsHostName
                                                 , StrippedVdsUniqueId
                                                 , RegisterVdsParametersValue.Port
                                                 , IsPending
                                                 )
                                                 ;
                }

                // Fencing options are rebuilt from the stored power management type and options,
                // so the update carries them unchanged.
                VdcActions.UpdateVdsActionParameters update = new VdcActions.UpdateVdsActionParameters(vdsByUniqueId.StaticData, String.Empty, false, new VdsFencingOptions(vdsByUniqueId.StaticData.pm_type, vdsByUniqueId.StaticData.pm_options));
                //Set ForceSync to true, in order to update Vds properties, regardless of the Vds status (such as Maintenance and the like).
                update.ForceSynconized = true;
                VdcActions.VdcReturnValueBase retValue = RunActionWithinThread(VdcActions.VdcActionType.UpdateVds, update);

                if (retValue == null || retValue.Succeeded == false)
                {
                    // Update failures set POWER_CLIENT_UPDATE_FAIL. The request details are logged
                    // only in debug mode, while the backend's own messages are always logged
                    // below.
                    _error = AuditLogType.POWER_CLIENT_UPDATE_FAIL;

                    if (Config.GetValue<bool>(ConfigValues.Debug))
                    {
                        QLogger.Instance.DebugFormat(
                                                    "RegisterVdsQuery::Register(VDS, int, bool) - Update Vds Failed Name: {0}, Hostname: {1}, Unique: {2}, Port: {3}, IsPending: {4}"
                                                     , RegisterVdsParametersValue.VdsName
                                                     , RegisterVdsParametersValue.VdsHostName
                                                     , StrippedVdsUniqueId
                                                     , RegisterVdsParametersValue.Port
                                                     , IsPending
                                                     )
                                                     ;
                    }

                    CaptureCommandErrorsToLogger(retValue, "RegisterVdsQuery::Register(VDS, int, bool)");
                    retVal = false;
                }
                else
                {
                    QLogger.Instance.InfoFormat(
                                                "RegisterVdsQuery::Register(VDS, int, bool) -Updated a {3} registered VDS - Name: {0}, Hostname: {1}, UniqueID: {2}"
                                                , RegisterVdsParametersValue.VdsName
                                                , RegisterVdsParametersValue.VdsHostName
                                                , StrippedVdsUniqueId
                                                , (vdsByUniqueId.status.Equals(VDSStatus.PendingApproval) == true ? "Pending " : String.Empty)
                                                );
                }
            }

            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::Register(VDS, int, bool) - Leaving with value {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Frees the requested host name from other hosts. Each holder that is not the registering
        /// host must be in one of the listed non-active statuses, and it is renamed to the first
        /// free hostname-was-&lt;host&gt;-&lt;n&gt;, with n up to 100. An active holder, or no free
        /// n, marks failure but the loop still handles the remaining holders; a failed rename
        /// update returns false at once.
        /// </summary>
        private bool HandleOldVdssWithSameHostName(VDS vdsByUniqueId)
        {
            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - Entering");
            }

            bool retVal = true;

            // check if there are vds with the same name, force them to change their name and
            //  connect to us. this is a temporary solution until we'll get a better idea of 
            //  how to avoid this situation.
            List<VDS> vdssByHostName = DbFacade.Instance.GetVdsByHost(RegisterVdsParametersValue.VdsHostName);

            int index = 1;
            if (vdssByHostName.Count > 0)
            {
                if (Config.GetValue<bool>(ConfigValues.Debug))
                {
                    QLogger.Instance.DebugFormat(
                                                "RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - found {0} vds(s) with the same host name {1}.  Will try to change their hostname to other value"
                                                , vdssByHostName.Count
                                                , RegisterVdsParametersValue.VdsHostName
                                                )
                                                ;
                }

                foreach (VDS vds in vdssByHostName)
                {
                    // current vds_id from database is not the one registering
                    if (vdsByUniqueId == null || (vdsByUniqueId != null && vds.vds_id != vdsByUniqueId.vds_id))
                    {
                        // if the vds is active, then another vds can not use this name.
                        if (vds.status == VDSStatus.Maintenance || vds.status == VDSStatus.Down ||
                            vds.status == VDSStatus.Error || vds.status == VDSStatus.InstallFailed ||
                            vds.status == VDSStatus.PendingApproval || vds.status == VDSStatus.NonResponsive ||
                            vds.status == VDSStatus.PendingApproval)
                        {
                            // now see if the new name is found in the system.   Create new names until you'll find one that is free
                            bool gotNewFreeName = false;
                            string hostNameToTrue = String.Empty;

                            // Each candidate costs one database lookup; if all numbers up to 100
                            // are taken, gotNewFreeName stays false.
                            for (int i = index; i <= 100; i++)
                            {
                                hostNameToTrue = String.Format("hostname-was-{0}-{1}", RegisterVdsParametersValue.VdsHostName, i);
                                if (DbFacade.Instance.GetVdsByHost(hostNameToTrue).Count == 0)
                                {
                                    gotNewFreeName = true;
                                    break;
                                }
                                index = i + 1;
                            }

                            // if we found a new uniquee name then go ahead and change it
                            if (gotNewFreeName == true)
                            {
                                string oldHostName = vds.host_name;
                                // change hostname to something unique
                                vds.host_name = hostNameToTrue;

                                VdcActions.UpdateVdsActionParameters update = new VdcActions.UpdateVdsActionParameters(vds.StaticData, String.Empty, false, (VdsFencingOptions)null);

                                //Set ForceSync to true, in order to update Vds properties, regardless of the Vds status (such as Maintenance and the like).
                                update.ForceSynconized = true;

                                // we don't want to show it in the audit log users and maybe cause them to think something wrong is happening
                                update.ShouldBeLogged = false;
                                VdcActions.VdcReturnValueBase retValue = RunActionWithinThread(VdcActions.VdcActionType.UpdateVds, update);

                                // A failed rename ends the whole registration. VdsName2 records
                                // which host could not be renamed, for the audit entry.
                                if (retValue == null || retValue.Succeeded == false)
                                {
                                    _error = AuditLogType.POWER_CLIENT_UPDATE_HOSTNAME_FAIL;

                                    _logable.AddCustomValue("VdsName2", vds.StaticData.vds_name);
                                    QLogger.Instance.ErrorFormat("RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - could not update VDS {0}", vds.StaticData.vds_name);
                                    CaptureCommandErrorsToLogger(retValue, "RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS)");
                                    return false;
                                }

                                QLogger.Instance.InfoFormat(
                                                            "RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - Another VDS was using this IP {0}. Changed to {1}"
                                                            , oldHostName
                                                            , hostNameToTrue
                                                            )
                                                            ;
                            }
                            else
                            {
                                QLogger.Instance.ErrorFormat(
                                                            "VdcBLL::HandleOldVdssWithSameHostName - Could not change the IP for an existing VDS. All available hostnames are taken (ID = {0}, name = {1}, management IP = {2} , host name = {3})"
                                                            , vds.vds_id
                                                            , vds.vds_name
                                                            , vds.ManagmentIp
                                                            , vds.host_name
                                                            )
                                                            ;
                                // Running out of the 100 candidate names is reported with this
                                // separate audit type.
                                _error = AuditLogType.POWER_CLIENT_UPDATE_HOSTNAME_FAIL_FIRE_WALL;

                                retVal = false;
                            }
                        }
                        else
                        {
                            QLogger.Instance.ErrorFormat(
                                                        "RegisterVdsQuery::HandleOldVdssWithSameHostName - Cannot register Power Client with an IP which is active in the system(ID = {0}, name = {1}, management IP = {2} , host name = {3})"
                                                        , vds.vds_id
                                                        , vds.vds_name
                                                        , vds.ManagmentIp
                                                        , vds.host_name
                                                        )
                                                        ;
                            // Any status outside the list above blocks the registration, because
                            // the host name cannot be taken from a host in that state.
                            _error = AuditLogType.POWER_CLIENT_WITH_IP_SAME_EXISTS;
                            retVal = false;
                        }
                    }
                    else if (Config.GetValue<bool>(ConfigValues.Debug))
                    {
                        QLogger.Instance.DebugFormat(
                                                    "RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - No Change required for vds {0}. Since it has the same unique Id"
                                                    , vds.vds_id
                                                    )
                                                    ;
                    }
                }
            }

            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::HandleOldVdssWithSameHostName(VDS) - Leaving with value {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Does the same renaming as for host names, but for the display name, and only for the
        /// first host the name lookup returns. Candidates are name-was-&lt;name&gt;-&lt;n&gt;.
        /// Example: for requested name web1, when name-was-web1-1 is free, the old host is renamed
        /// to name-was-web1-1.
        /// </summary>
        private bool HandleOldVdssWithSameName(VDS vdsByUniqueId)
        {
            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - Entering");
            }

            bool retVal = true;

            // check if there are vds with the same name, force them to change their name and
            //  connect to us. this is a temporary solution until we'll get a better idea of 
            //  how to avoid this situation.
            List<VDS> vdssByName = DbFacade.Instance.GetVdsByName(RegisterVdsParametersValue.VdsName);

            if (vdssByName.Count > 0)
            {
                if (Config.GetValue<bool>(ConfigValues.Debug))
                {
                    QLogger.Instance.DebugFormat(
                                                "RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - found {0} vds(s) with the same name {1}.  Will try to change their name to other value"
                                                , vdssByName.Count
                                                , RegisterVdsParametersValue.VdsName
                                                )
                                                ;
                }

                // index is local here, so every call searches from 1.
                int index = 1;
                // current vds_id from database is not the one registering
                if (vdsByUniqueId == null || (vdsByUniqueId != null && vdssByName[0].vds_id != vdsByUniqueId.vds_id))
                {
                    // if the vds is active, then another vds can not use this name.
                    if (vdssByName[0].status == VDSStatus.Maintenance || vdssByName[0].status == VDSStatus.Down ||
                        vdssByName[0].status == VDSStatus.Error || vdssByName[0].status == VDSStatus.InstallFailed ||
                        vdssByName[0].status == VDSStatus.PendingApproval || vdssByName[0].status == VDSStatus.NonResponsive ||
                        vdssByName[0].status == VDSStatus.PendingApproval)
                    {
                        // now see if the new name is found in the system.   Create new names until you'll find one that is free
                        bool gotNewFreeName = false;
                        string newName = String.Empty;

                        for (int i = index; i <= 100; i++)
                        {
                            newName = String.Format("name-was-{0}-{1}", RegisterVdsParametersValue.VdsName, i);
                            if (DbFacade.Instance.GetVdsByName(newName).Count == 0)
                            {
                                gotNewFreeName = true;
                                break;
                            }
                            index = i + 1;
                        }

                        // if we found a new uniquee name then go ahead and change it
                        if (gotNewFreeName == true)
                        {
                            vdssByName[0].vds_name = newName;

                            // Only the display name changes on the loaded record. ShouldBeLogged
                            // is not cleared here, unlike the host-name rename.
                            VdcActions.UpdateVdsActionParameters update = new VdcActions.UpdateVdsActionParameters(vdssByName[0].StaticData, String.Empty, false, (VdsFencingOptions)null);

                            //Set ForceSync to true, in order to update Vds properties, regardless of the Vds status (such as Maintenance and the like).
                            update.ForceSynconized = true;
                            VdcActions.VdcReturnValueBase retValue = RunActionWithinThread(VdcActions.VdcActionType.UpdateVds, update);

                            if (retValue == null || retValue.Succeeded == false)
                            {
                                _error = AuditLogType.POWER_CLIENT_UPDATE_NAME_FAIL;

                                // VdsName2 names the host that could not be renamed, for the audit
                                // entry.
                                _logable.AddCustomValue("VdsName2", vdssByName[0].StaticData.vds_name);
                                QLogger.Instance.ErrorFormat("RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - could not update VDS {0}", vdssByName[0].StaticData.vds_name);
                                CaptureCommandErrorsToLogger(retValue, "RegisterVdsQuery::HandleOldVdssWithSameName(VDS)");
                                return false;
                            }

                            QLogger.Instance.InfoFormat(
                                                        "RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - Another VDS was using this name with IP {0}. Changed to {1}"
                                                        , vdssByName[0].host_name
                                                        , newName
                                                        )
                                                        ;
                        }
                        else
                        {
                            QLogger.Instance.ErrorFormat("RegisterVdsQuery::HandleOldVdssWithSameName : Cannot change the name for an existing VDS (ID = {0}, name = {1}, management IP = {2} , host name = {3}), all unique id are taken"
                                                        , vdssByName[0].vds_id
                                                        , vdssByName[0].vds_name
                                                        , vdssByName[0].ManagmentIp
                                                        , vdssByName[0].host_name);
                            // All 100 candidates are taken: this fails with its own audit type and
                            // sends no update.
                            _error = AuditLogType.POWER_CLIENT_UPDATE_NAME_FAIL_RETRY;

                            retVal = false;
                        }
                    }
                    else
                    {
                        QLogger.Instance.ErrorFormat("dcBLL.RegisterVdsQuery : Cannot register Power Client with a name which is active in the system(ID = {0}, name = {1}, management IP = {2} , host name = {3})"
                                                    , vdssByName[0].vds_id
                                                    , vdssByName[0].vds_name
                                                    , vdssByName[0].ManagmentIp
                                                    , vdssByName[0].host_name);
                        // A name held by a host in a status outside the list blocks registration;
                        // VdsName2 records which host holds it.
                        _error = AuditLogType.POWER_CLIENT_WITH_SAME_NAME_EXISTS;
                        _logable.AddCustomValue("VdsName2", vdssByName[0].vds_name);
                        retVal = false;
                    }
                }
                else
                {
                    if (Config.GetValue<bool>(ConfigValues.Debug))
                    {
                        QLogger.Instance.DebugFormat(
                                                    "RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - No Change required for vds {0}. Since it has the same unique Id"
                                                    , vdssByName[0].vds_id
                                                    );
                    }
                }
            }

            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::HandleOldVdssWithSameName(VDS) - Leaving with value {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Sets isPending to false when the host name or unique id matches any comma-separated
        /// configured pattern, and leaves it true otherwise. The return value only reports whether
        /// every pattern tried was usable. An invalid regex sets
        /// POWER_CLIENT_REGISTER_FAIL_WRONG_PATTERN and returns false, which stops the chain before
        /// Register.
        /// </summary>
        private bool CheckAutoApprovalDefinitions(out bool isPending)
        {
            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::CheckAutoApprovalDefinitions(out bool) - Entering");
            }

            isPending = true;

            // An empty setting means no auto approval, so the host is registered as pending.
            if (Config.GetValue<string>(ConfigValues.PowerClientAutoApprovePatterns) != string.Empty)
            {
                string[] patterns = Config.GetValue<string>(ConfigValues.PowerClientAutoApprovePatterns)
                                                           .Split(new char[] { ',' });

                foreach (string pattern in patterns)
                {
                    try
                    {
                        // Pattern, host name and unique id are lowercased, so the regex tests
                        // ignore case in effect. The StartsWith tests use the pattern as written,
                        // so a prefix containing capitals never matches the lowercased values.
                        string patternToPass = pattern.ToLower();
                        Regex approvalRegex = new Regex(patternToPass);
                        string hostToPass = RegisterVdsParametersValue.VdsHostName.ToLower();

                        // convert colons to dashes in the MAC so that patterns are more simple
                        string secondaryIdToPass = RegisterVdsParametersValue.VdsUniqueId.ToLower().Replace(":", "-");
                        // A match is either a plain prefix or a regex match anywhere in the value.
                        // Example: pattern lab- approves host LAB-07, seen as lab-07, and pattern
                        // 00-1a approves unique id 00:1A:2B, seen as 00-1a-2b. An empty entry, as
                        // from a trailing comma, matches every host.
                        if (hostToPass.StartsWith(pattern) ||
                            secondaryIdToPass.StartsWith(pattern) ||
                            approvalRegex.IsMatch(hostToPass) ||
                            approvalRegex.IsMatch(secondaryIdToPass))
                        {
                            isPending = false;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Patterns are tried in order, so a bad pattern that comes after a
                        // matching one is never compiled and causes no failure.
                        _error = AuditLogType.POWER_CLIENT_REGISTER_FAIL_WRONG_PATTERN;
                        QLogger.Instance.ErrorFormat("RegisterVdsQuery ::CheckAutoApprovalDefinitions(out bool) -  Error in auto approve pattern: {0}-{1}", pattern, e.Message);
                        return false;
                    }
                }
            }

            if (Config.GetValue<bool>(ConfigValues.Debug))
            {
                QLogger.Instance.DebugFormat("RegisterVdsQuery::CheckAutoApprovalDefinitions(out bool) - Leaving - return value {0}", isPending);
            }

            // True here only means the patterns tried were usable, whatever value isPending ended
            // with.
            return true;
        }
        /// <summary>
        /// Logs the backend fault message and every validation and execution message, each prefixed
        /// with the caller's name. It does nothing for a null result.
        /// </summary>
        private void CaptureCommandErrorsToLogger(VdcActions.VdcReturnValueBase retValue, string prefixToMessage)
        {
            if (retValue == null)
            {
                return;
            }

            if (retValue.Fault != null)
            {
                QLogger.Instance.ErrorFormat("{0} - Fault - {1}", prefixToMessage, retValue.Fault.Message);
            }

            if (retValue.CanDoActionMessages.Count > 0)
            {
                List<string> failedMsgs = retValue.CanDoActionMessages;
                foreach (string msg in failedMsgs)
                {
                    QLogger.Instance.ErrorFormat("{0} - CanDoAction Fault - {1}", prefixToMessage, msg);
                }
            }

            if (retValue.ExecuteFailedMessages.Count > 0)
            {
                List<string> failedMsgs = retValue.ExecuteFailedMessages;
                foreach (string msg in retValue.ExecuteFailedMessages)
                {
                    QLogger.Instance.ErrorFormat("{0} - Ececution Fault - {1}", prefixToMessage, msg);
                }
            }
        }
        /// <summary>
        /// Exceptions from writing the audit entry are logged and swallowed, so they cannot change
        /// the query result or escape the finally block in ExecuteWithoutTransaction.
        /// </summary>
        private void WriteToAuditLog()
        {
            try
            {
                // write to AuditLog table
                VdcAction.log(_logable, AuditLogTypeValue);
            }
            catch (Exception exception)
            {
                QLogger.Instance.Error("RegisterVdsQuery::WriteToAuditLog: An exception has been thrown.", exception);
            }
        }

        /// <summary>
        /// Picks the audit type from QueryReturnValue.Succeeded, so it is meaningful only after the
        /// step chain has set the outcome. A failure where no step set _error reports the enum's
        /// default value.
        /// </summary>
        protected AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!this.QueryReturnValue.Succeeded)
                {
                    // An error occurred, return the proper error type.
                    return _error;
                }

                // Success.
                return AuditLogType.POWER_CLIENT_REGISTER_SUCCESS;
            }
        }
    }
}
