/*
 * Adds a host and prepares it for use. CanDoAction stops at the first failing check: the cluster
 * must exist, no host may share the name or host name, a certificate file must exist when secure
 * connections are on, a root password is needed when installation will run, and power management
 * settings must be legal. ExecuteCommand writes the static, dynamic and statistics rows for the
 * host and reinitializes its cluster. It adds an SPM id when the cluster has a storage pool and
 * registers the host with the resource manager. It then updates the power management alerts and
 * may start installation. The new host id becomes the action's return value.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using System.IO;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon;
using VdcCommon.VdcQueries;
using VdcCommon;

namespace VdcBLL
{
    class AddVdsCommand : VdsCommand
    {
        /// <summary>
        /// Runs once, before the class is first used, and registers the VdsStatic type under the
        /// parameter name "mVds" with a new CommandParametersInitializer.
        /// </summary>
        static AddVdsCommand()
        {
            CommandParametersInitializer parameterInitializer = new CommandParametersInitializer();
            parameterInitializer.AddParameter(typeof(VdsStatic), "mVds");
        }

        internal AddVdsCommand(AddVdsActionParameters parametars)
            : base(parametars)
        {
        }
        
        /// <summary>
        /// Casts Parameters with "as", so it yields null for any other parameter type, though the
        /// only constructor takes AddVdsActionParameters.
        /// </summary>
        private new AddVdsActionParameters AddVdsParameters
        {
            get { return Parameters as AddVdsActionParameters; }
        }        

        /// <summary>
        /// The three rows are written before InitializeVds so the resource manager can load the
        /// host when AddVds runs. Cluster initialization runs after the rows exist, so the new host
        /// is counted as a member.
        /// </summary>
        protected override void ExecuteCommand()
        {
            AddVdsStaticToDb();
            AddVdsDynamicToDb();
            AddVdsStatisticsToDb();

            VdsGroupCommandBase.HandleVdsGroupInitialization(Vds.vds_group_id);

            // A host in a cluster tied to a storage pool needs an SPM id, so one is added only
            // then.
            if (VdsGroup.storage_pool_id.HasValue)
            {
                // Runs as a separate action under this command's session id. AddVdsSpmIdCommand
                // refuses to run when the host already has an id or has no pool.
                Backend.Instance.RunAction(VdcActionType.AddVdsSpmId, new VdsActionParameters(VdsIdRef.Value) { SessionId=Parameters.SessionId });
            }

            InitializeVds();
            AlertIfPowerManagementNotConfigured(AddVdsParameters.VdsStaticData);
            TestVdsPowerManagementStatus(AddVdsParameters.VdsStaticData);
            // Succeeded is set before installation starts, and the outcome of the InstallVds
            // action is not checked here, so the audit log reports the add alone.
            Succeeded = true;
            ActionReturnValue = VdsIdRef;

            // This is the same condition under which CanDoAction demanded a root password, so
            // RootPassword is non-empty here.
            if (Config.GetValue<bool>(ConfigValues.InstallVds) && !AddVdsParameters.AddPending)
            {
                Backend.Instance.RunMultipleActions(VdcActionType.InstallVds,
                    new List<VdcActionParametersBase>()
                    {
                        new InstallVdsParameters(VdsId, AddVdsParameters.RootPassword)
                    });
            }
        }

        /// <summary>
        /// The audit entry is chosen from Succeeded alone: USER_ADD_VDS on success, otherwise
        /// USER_FAILED_ADD_VDS.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_ADD_VDS;
                }              
                return AuditLogType.USER_ADD_VDS;
            }
        }

        /// <summary>
        /// Both fields are filled just before the insert. pm_options is an empty string when no
        /// fencing options were given, otherwise the options' ToString() result. VdsIdRef is taken
        /// from the static data after AddVdsStatic returns.
        /// </summary>
        private void AddVdsStaticToDb()
        {
            AddVdsParameters.VdsStaticData.server_SSL_enabled = Config.GetValue<bool>(ConfigValues.UseSecureConnectionWithServers);
            AddVdsParameters.VdsStaticData.pm_options = AddVdsParameters.VdsFencingOptions != null ? AddVdsParameters.VdsFencingOptions.ToString() : string.Empty;
            
            DbFacade.Instance.AddVdsStatic(AddVdsParameters.VdsStaticData);
            VdsIdRef = AddVdsParameters.VdsStaticData.vds_id;

            Vds = null;
        }

        /// <summary>
        /// The install check comes first. A host of type VDS added as pending while InstallVds is
        /// on gets Installing, not PendingApproval. With installation off and AddPending false,
        /// status keeps the VdsDynamic default.
        /// </summary>
        private void AddVdsDynamicToDb()
        {
            VdsDynamic vdsDynamic = new VdsDynamic();
            vdsDynamic.vds_id = AddVdsParameters.VdsStaticData.vds_id;
            if (Config.GetValue<bool>(ConfigValues.InstallVds) && AddVdsParameters.VdsStaticData.vds_type.Equals(VDSType.VDS))
            {
                vdsDynamic.status = VDSStatus.Installing;
            }
            else if (AddVdsParameters.AddPending)
            {
                vdsDynamic.status = VDSStatus.PendingApproval;
            }

            DbFacade.Instance.AddVdsDynamic(vdsDynamic);
        }

        /// <summary>
        /// The statistics row carries only the host id; every other field keeps its default.
        /// </summary>
        private void AddVdsStatisticsToDb()
        {
            VdsStatistics vdsStatistics = new VdsStatistics();
            vdsStatistics.vds_id = AddVdsParameters.VdsStaticData.vds_id;
            DbFacade.Instance.AddVdsStatistics(vdsStatistics);
        }

        /// <summary>
        /// VdsGroupId must be set first so that VdsGroup resolves to the requested cluster.
        /// Duplicate and power management checks add their own messages. The shared ADD and HOST
        /// messages are appended only on failure, and only when the cluster was found.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = true;

            VdsGroupId = AddVdsParameters.VdsStaticData.vds_group_id;
            if (VdsGroup == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_DO_ACTION_FAILED_VDS_GROUP_NOT_EXISTS.ToString());
                returnValue = false; 
            }
            else
            {
                if (VdsHandler.isVdsExist(AddVdsParameters.VdsStaticData, ReturnValue.CanDoActionMessages))
                {
                    returnValue = false;
                }
                else if (Config.GetValue<bool>(ConfigValues.UseSecureConnectionWithServers) && !File.Exists(Config.GetValue<string>(ConfigValues.CertificateFileName)))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_DO_ACTION_VDS_NO_CERTIFICATE.ToString());
                    returnValue = false;
                }
                else if (Config.GetValue<bool>(ConfigValues.InstallVds) && !AddVdsParameters.AddPending
                         && string.IsNullOrEmpty(AddVdsParameters.RootPassword))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_DO_ACTION_VDS_NO_ROOT_PASSWORD.ToString());
                    returnValue = false;
                }
                else if (!IsPowerManagementLegal(AddVdsParameters.VdsStaticData, VdsGroup.compatibility_version.ToString()))
                {
                    returnValue = false;
                }

                if (!returnValue)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__HOST.ToString());
                }
            }                
            return returnValue;
        }
    }
}
