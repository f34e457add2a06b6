/*
 * Manages, per storage pool, the connection to the host acting as SPM and runs commands against
 * it. Each pool's IrsProxyData sits in a static dictionary keyed by pool id. A command takes that
 * pool's syncObj, reads IrsProxy, and calls ExecuteIrsBrokerCommand. Reading IrsProxy can run a
 * whole host selection: pick a candidate host, query its SPM status, connect it to the pool, stop
 * or fence a previous SPM, start SPM, and update the pool in the database. Failures route to
 * failover, which stops SPM on the current host, marks that host as tried and re-runs the command.
 * Each IrsProxyData also runs a timer that polls SPM status and domain info, and it tracks domains
 * that hosts report as unseen, using per-domain timers.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using System.Transactions;
using CookComputing.XmlRpc;
using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using VdcDAL;
using Timer = System.Timers.Timer;
using XmlRpcLogger = VdcUtils.XmlRpcLogger;

#endregion

namespace VdsBroker
{
    /// <summary>
    /// Base for commands sent to a pool's SPM host; subclasses put their call in
    /// ExecuteIrsBrokerCommand, and this class supplies the per-pool lock, lazy proxy creation and
    /// the exception-to-failover policy.
    /// </summary>
    internal abstract class IrsBrokerCommand : BrokerCommandBase
    {
        /// <summary>
        /// 1024 * 1024 * 1024 = 1,073,741,824, computed in int arithmetic (below 2^31, so it fits)
        /// and then widened to long.
        /// </summary>
        internal const long BYTES_TO_GB = 1024 * 1024 * 1024;
        /// <summary>
        /// Static, so one logger is shared by every pool; the IrsProxy getter replaces it each time
        /// it builds a proxy and attaches the new one.
        /// </summary>
        private static XmlRpcLogger mLogger;
        /// <summary>
        /// Counts failovers done by this command instance; failover() compares it with the
        /// configured retry count minus one, and each successful failover increments it before
        /// re-executing.
        /// </summary>
        private int _failoverCounter;

        /// <summary>
        /// Shared by every command of every pool: Init fills it, CurrentIrsProxyData creates
        /// entries on demand, RemoveIrsProxy deletes them, and UpdateVdsDomainsData reads them.
        /// </summary>
        private static Dictionary<Guid, IrsProxyData> _irsProxyData = new Dictionary<Guid, IrsProxyData>();

        // Used by "client" to update cache.
        internal static void UpdateVdsDomainsData(int vdsId, string vdsName, Guid storagePoolId, List<VDSDomainsData> vdsDomainData)
        {
            // Reports for a pool with no entry yet are dropped rather than creating one, so domain
            // tracking starts only after Init or a command has created the pool's entry.
            if (_irsProxyData.ContainsKey(storagePoolId))
            {
                _irsProxyData[storagePoolId].UpdateVdsDomainsData(vdsId, vdsName, vdsDomainData);
            }
        }

        /// <summary>
        /// Uses an "as" cast, so with any other parameter type this is null and every pool-id
        /// lookup below would fail; IRS commands are expected to carry IrsBaseVDSCommandParameters.
        /// </summary>
        protected IrsBaseVDSCommandParameters IrsBaseVDSCommandParametersValue
        {
            get
            {
                return Parameters as IrsBaseVDSCommandParameters;
            }
        }

        /// <summary>
        /// Creates an entry for every pool in the database that lacks one, and each new entry
        /// starts its refresh timer right away; existing entries are kept as they are.
        /// </summary>
        internal static void Init()
        {
            // The pool listing runs with the ambient transaction suppressed, so it is not tied to
            // any transaction of the caller.
            using (
                    var transaction =
                            new TransactionScope(TransactionScopeOption.Suppress,
                                    new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                foreach (var pool in DbFacade.Instance.GetAllFromStoragePool())
                {
                    if (!_irsProxyData.ContainsKey(pool.id))
                    {
                        _irsProxyData[pool.id] = new IrsProxyData(pool.id);
                    }
                }
#pragma warning restore 612,618
                transaction.Complete();
            }
        }

        /// <summary>
        /// Disposes the pool's data (resetting its SPM state and stopping its timer) and then
        /// removes it; the indexer throws KeyNotFoundException if the pool has no entry.
        /// </summary>
        internal void RemoveIrsProxy()
        {
            _irsProxyData[IrsBaseVDSCommandParametersValue.StoragePoolId].Dispose();
            _irsProxyData.Remove(IrsBaseVDSCommandParametersValue.StoragePoolId);
        }


        /// <summary>
        /// Get-or-create: the first access for a pool builds its IrsProxyData, which also starts
        /// that pool's polling timer, so merely reading this can start background work.
        /// </summary>
        protected IrsProxyData CurrentIrsProxyData
        {
            get
            {
                IrsProxyData ret;
                if (_irsProxyData.ContainsKey(IrsBaseVDSCommandParametersValue.StoragePoolId))
                {
                    ret = _irsProxyData[IrsBaseVDSCommandParametersValue.StoragePoolId];
                }
                else
                {
                    ret = (_irsProxyData[IrsBaseVDSCommandParametersValue.StoragePoolId] =
                           new IrsProxyData(IrsBaseVDSCommandParametersValue.StoragePoolId));
                }
                return ret;
            }
        }

        /// <summary>
        /// try to failover within server pool
        /// by restarting to cycle.
        ///
        /// assuming that all will fail if getHostName fails - since there is not point in looking next server
        /// </summary>
        private void failover()
        {
            // Failover is allowed while the counter is below the retry setting minus one, unless
            // the command ignores the limit. With SpmCommandFailOverRetries = 3, counters 0 and 1
            // pass, so a command fails over at most twice.
            if (IrsBaseVDSCommandParametersValue.IgnoreFailoverLimit || _failoverCounter < Config.GetValue<int>(ConfigValues.SpmCommandFailOverRetries) - 1)
            {
                // Failover() drops the proxy and marks the current host as tried. ExecuteCommand
                // then runs the whole command again, and the next IrsProxy read selects another
                // host. This recursion re-enters the same pool lock on the same thread, which
                // Monitor allows.
                if (CurrentIrsProxyData.Failover())
                {
                    _failoverCounter++;
                    ExecuteCommand();
                    return;
                }
            }
            // Reached when the limit is used up or when Failover() could not stop SPM on the
            // current host.
            VDSReturnValue.Succeeded = false;
        }

        #region ctor

        internal IrsBrokerCommand(VDSParametersBase parameters) :
                base(parameters)
        {
        }

        #endregion

        protected IIrsServer IrsProxy
        {
            get
            {
                return CurrentIrsProxyData.IrsProxy;
            }
        }

        /// <summary>
        /// The whole call, including any host selection done inside IrsProxy and any failover
        /// re-execution, holds the pool's syncObj. The polling timer and IsoPrefix take the same
        /// lock, so communication with one pool's SPM is serialized.
        /// </summary>
        protected override void ExecuteVDSCommand()
        {
            // Captured once so that the finally block releases the same object that was locked,
            // even if the pool's entry is removed or replaced during the call.
            object syncObj = CurrentIrsProxyData.syncObj;
            Monitor.Enter(syncObj);
            try
            {
                try
                {
                    // Reading IrsProxy may run host selection, with database updates and SPM
                    // start; exceptions thrown there are handled by the catches below.
                    if (IrsProxy != null)
                    {
                        ExecuteIrsBrokerCommand();
                    }
                    else
                    {
                        //No irsProxy was found
                        if (VDSReturnValue.VdsError == null)
                        {
                            // Set only when no error is recorded yet, so a more specific error
                            // left by host selection is kept.
                            VDSReturnValue.ExceptionString = "Cannot allocate IRS server";
                            VDSReturnValue.VdsError = new VDSError
                            {
                                Code = VdcBllErrors.RESOURCE_MANAGER_VDS_NOT_FOUND,
                                Message = "Cannot allocate IRS server"
                            };
                        }
                        VDSReturnValue.Succeeded = false;
                    }
                }
                catch (XmlRpcFaultException fs)
                {
                    //Fault exceptions happens when server failed during running the command
                    //like internel vdsm errors in the parsing process
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", fs);
                    // Faults reported by the server are logged and rethrown wrapped, with no
                    // failover.
                    throw new IRSProtocolException(fs);
                }
                catch (XmlRpcException xe)
                {
                    //RPC exception happens when irs fails during parsing the arguments
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", xe);
                    throw new IRSProtocolException(xe);
                }
                catch (WebException)
                {
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0} - network exception.", CommandName);
                    // Network failures only mark the result as failed; no failover is tried.
                    VDSReturnValue.Succeeded = false;
                }
                catch (IrsErrorIrsDbMissing ex)
                {
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", ex);
                    // A missing IRS database is treated as a host problem and triggers failover.
                    failover();
                }
                catch (NullReferenceException)
                {
                    // Handled like the network case above: logged and marked failed, with no
                    // failover.
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0} - NetworkException", CommandName);
                    VDSReturnValue.Succeeded = false;
                }
                catch (IRSNoMasterDomainException ex)
                {
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", ex);
                    // If untried Up hosts remain in the pool, fail over to one of them; otherwise
                    // report the pool's master domain as not operational.
                    if (CurrentIrsProxyData.HasVdssForSpmSelection)
                    {
                        failover();
                    }
                    else
                    {
                        //Try to detect the master storage domain and move to not-operational.
                        storage_domain_static domain = DbFacade.Instance.GetStorageDomainsByStoragePool
                                (IrsBaseVDSCommandParametersValue.StoragePoolId).Where(a =>
                                        a.storage_domain_type == StorageDomainType.Master).FirstOrDefault();
                        // FirstOrDefault gives null when the database holds no Master-typed domain
                        // for the pool; that case is only logged.
                        if (domain != null)
                        {
                            ResourceManager.Instance.EventListener.MasterDomainNotOperational(domain.id,
                                    IrsBaseVDSCommandParametersValue.StoragePoolId);
                        }
                        else
                        {
                            QLogger.Instance.ErrorFormat(
                                    "IrsBroker::IRSNoMasterDomainException:: Could not find master domain for pool {0} !!!",
                                    IrsBaseVDSCommandParametersValue.StoragePoolId);
                        }
                    }
                }
                catch (IRSNetworkException ex)
                {
                    // Rewrapped as a generic IRS exception with a readable message and not failed
                    // over. The next catch does the same for unicode errors, and
                    // IRSStoragePoolStatusException, which hostFromVds throws when the Problematic
                    // status change fails, is rethrown unchanged.
                    throw new IRSGenericException("Storage Domain server not found", ex);
                }
                catch (IRSUnicodeArgumentException ex)
                {
                    throw new IRSGenericException("UNICODE characters are not supported.", ex);
                }
                catch (IRSStoragePoolStatusException) { throw; } //Throw to AP
                catch (IRSNonOperationalException ex)
                {
                    // A host that cannot connect to the pool (hostFromVds throws this when
                    // ConnectStoragePool fails) causes failover to another host.
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", ex);
                    failover();
                }
                catch (IrsOperationFailedNoFailoverException ex)
                {
                    // Logged only: VDSReturnValue is left as the command set it, and no failover
                    // is tried.
                    QLogger.Instance.ErrorFormat("IrsBroker::Failed::{0}", CommandName);
                    QLogger.Instance.Error("Exception", ex);
                }
                catch (Exception ex)
                {
                    // Any other exception, including a failed SPM start during selection, triggers
                    // failover. This catch must stay last, because C# requires the more specific
                    // types to be caught first.
                    QLogger.Instance.Error("Exception", ex);
                    failover();
                }
                finally
                {
                    // Clears the tried-host list after every command so the next command can
                    // choose among all hosts again. The ContainsKey check keeps
                    // CurrentIrsProxyData from re-creating an entry that was removed during the
                    // call.
                    if (_irsProxyData.ContainsKey(IrsBaseVDSCommandParametersValue.StoragePoolId)
                        && CurrentIrsProxyData.TriedVdssList.Count != 0)
                    {
                        CurrentIrsProxyData.TriedVdssList.Clear();
                    }
                    // When no proxy was built, the current host id is cleared (the setter maps -1
                    // to null), so the next selection excludes no host as "current" and does not
                    // fall back to it.
                    if (_irsProxyData.ContainsKey(IrsBaseVDSCommandParametersValue.StoragePoolId)
                        && !CurrentIrsProxyData.IsValidWithoutSpmStart)
                    {
                        CurrentIrsProxyData.CurrentVdsId = -1;
                    }
                }
            }
            finally
            {
                // Pairs with Monitor.Enter above; it runs even when a catch rethrows.
                Monitor.Exit(syncObj);
            }
        }

        /// <summary>
        /// Hook for subclasses; it is called only while the pool lock is held and only when a proxy
        /// exists. The default does nothing.
        /// </summary>
        protected virtual void ExecuteIrsBrokerCommand() { }

        /// <summary>
        /// Converts each string with the Guid constructor. A malformed string throws
        /// FormatException and a null array throws; for a one-dimensional array, GetLength(0)
        /// equals Length.
        /// </summary>
        protected static Guid[] convertStringGuidArray(string[] idArray)
        {
            Guid[] retArrary = new Guid[idArray.GetLength(0)];
            for (int index = 0; index < idArray.GetLength(0); index++)
            {
                retArrary[index] = new Guid(idArray[index]);
            }
            return retArrary;
        }

        /// <summary>
        /// Returns null when the key is absent or its value is not a parsable string. A value that
        /// is not a string becomes null through "as", fails TryParse and is logged. Example:
        /// "1073741824" gives 1073741824; "abc" is logged and gives null.
        /// </summary>
        internal static long? AssignLongValue(XmlRpcStruct input, string name)
        {
            long? retVal = null;
            if (input.ContainsKey(name))
            {
                string str = input[name] as string;
                long value;
                if (long.TryParse(str, out value))
                {
                    retVal = value;
                }
                else
                {
                    QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to long", name, str);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Holds all per-pool state: the chosen SPM host and the cached XML-RPC proxy, the hosts
        /// tried during the current command, the polling timer, and the maps of domains in problem
        /// with their timeouts.
        /// </summary>
        protected class IrsProxyData : IDisposable
        {
            internal const string UpVdssInStoragePoolQuery = "STORAGE: status = UP and DATACENTER = {0}";
            /// <summary>
            /// Null when no SPM host is chosen; set by Init or during selection, and the
            /// CurrentVdsId setter maps -1 to null.
            /// </summary>
            private int? mCurrentVdsId;
            private readonly Guid _storagePoolId;
            /// <summary>
            /// Counts polls in which the SPM status failed while known tasks were still running;
            /// once it reaches the configured limit, the proxy is dropped and the counter returns
            /// to zero.
            /// </summary>
            private int _errorAttempts;
            /// <summary>
            /// Reset at the start of every host selection and set only when SpmStart succeeds;
            /// passed to StoragePoolUpEvent so listeners can tell whether SPM was started by this
            /// selection.
            /// </summary>
            private bool _isSpmStartCalled;
            /// <summary>
            /// Set by Dispose; the timer handler checks it both before polling and before
            /// re-enabling itself.
            /// </summary>
            private bool _disposed;
            /// <summary>
            /// The interval is converted from seconds to milliseconds: a value of 10 gives 10000
            /// ms. The timer is created here but started in the constructor.
            /// </summary>
            private Timer _updatingTimer = new Timer(Config.GetValue<int>(ConfigValues.StoragePoolRefreshTimeInSeconds) * 1000);

            /// <summary>
            /// Ids of hosts already failed over from during the current command; selection skips
            /// them, and ExecuteVDSCommand clears the set when the command ends.
            /// </summary>
            private HashSet<int> mTriedVdssList = new HashSet<int>();
            /// <summary>
            /// Empty means "not fetched yet": the IsoPrefix getter queries the server again
            /// whenever this is empty.
            /// </summary>
            private string mIsoPrefix = string.Empty;

            internal IrsProxyData(Guid storagePoolId)
            {
                _storagePoolId = storagePoolId;
                // The timer starts as soon as an entry is constructed, so every pool entry polls
                // until it is disposed; Elapsed fires only after the first interval, so attaching
                // the handler next is in time.
                _updatingTimer.Enabled = true;
                _updatingTimer.Elapsed += _updatingTimer_Elapsed;
            }

            /// <summary>
            /// Disables the timer while working so runs cannot overlap, and takes syncObj so a poll
            /// never runs during a command. All exceptions are swallowed so one failed poll does
            /// not stop polling, and the finally block re-enables the timer unless the entry was
            /// disposed.
            /// </summary>
            private void _updatingTimer_Elapsed(object sender, ElapsedEventArgs e)
            {
                try
                {
                    _updatingTimer.Enabled = false;
                    lock (syncObj)
                    {
                        // Returning here still runs the outer finally, but since _disposed is true
                        // the timer stays off.
                        if (_disposed)
                        {
                            return;
                        }
                        using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress,
                            new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
                        {
#pragma warning disable 612,618
                            storage_pool poolStatus = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
                            // Only pools that are Up, Problematic or Contend are polled; pools in
                            // any other status, or missing from the database, are skipped on this
                            // tick.
                            if (poolStatus != null)
                                if (poolStatus.status == StoragePoolStatus.Up ||
                                    poolStatus.status == StoragePoolStatus.Problematic ||
                                    poolStatus.status == StoragePoolStatus.Contend)
                                {
                                    ProceedStoragePoolStats();
                                }
                            scope.Complete();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (!_disposed)
                    {
                        _updatingTimer.Enabled = true;
                    }
                }
            }

            /// <summary>
            /// Checks whether the current host still reports SPM, moves the pool to Problematic or
            /// back to Up, decides whether to drop the proxy, and then reconciles domain data with
            /// what the SPM reports through GetStoragePoolInfo.
            /// </summary>
            private void ProceedStoragePoolStats()
            {
                VDSReturnValue vdsReturnValue = null;
                // With no current host, vdsReturnValue stays null, and below that counts as "not
                // SPM".
                if (mCurrentVdsId.HasValue)
                {
                    vdsReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.SpmStatus,
                        new SpmStatusVDSCommandParameters(mCurrentVdsId.Value, _storagePoolId));
                }
                //if in problem status state, check if this is due to failed spm status command - 
                //if so, change status to not operational and kill? irs relation.


                //irs operational is stopped and we should enter problematic
                storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
#pragma warning restore 612,618
                if (storagePool != null)
                {
                    // The not-SPM cases are: no result, a failed call, or a successful call whose
                    // status is anything other than SPM.
                    if (vdsReturnValue == null || !vdsReturnValue.Succeeded ||
                        (vdsReturnValue.Succeeded && ((SpmStatusResult)vdsReturnValue.ReturnValue).SpmStatus != SpmStatus.SPM))
                    {
                        // The Problematic change is raised only when the pool is not already
                        // Problematic or NotOperational, so repeated polls do not repeat the
                        // event.
                        if (storagePool.status != StoragePoolStatus.Problematic &&
                            storagePool.status != StoragePoolStatus.NotOperational)
                        {

                            //ASSUMPTION - if ResoursManger mid tier is dead - proceedStorageViewStatus will not be fired !!!!
                            if (vdsReturnValue != null && vdsReturnValue.VdsError != null)
                            {
                                // When the status call returned an error, its code is carried into
                                // the audit entry.
                                ResourceManager.Instance.EventListener.StoragePoolStatusChange(_storagePoolId,
                                                                                               StoragePoolStatus.
                                                                                                       Problematic,
                                                                                               AuditLogType.
                                                                                                       SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC_WITH_ERROR,
                                                                                               vdsReturnValue.
                                                                                                       VdsError.Code);
                            }
                            else
                            {
                                // Without an error from the host (no current host, or a status
                                // other than SPM), a generic Problematic reason is used.
                                ResourceManager.Instance.EventListener.StoragePoolStatusChange(_storagePoolId,
                                                                                               StoragePoolStatus.
                                                                                                       Problematic,
                                                                                               AuditLogType.
                                                                                                       SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC,
                                                                                               VdcBllErrors.
                                                                                                       StoragePoolProblematic);
                            }
                        }

                        // The proxy is not reset for network failures or when there is no current
                        // host. Otherwise a null or all-unknown task list resets it at once;
                        // otherwise the attempt counter grows. With SPMFailOverAttempts = 5, five
                        // polls only warn and the sixth drops the proxy.
                        if (vdsReturnValue != null &&
                            !(vdsReturnValue.ExceptionObject is VDSNetworkException))
                        {
                            //Check if there is no running task- if yes proceed with failover
                            //The status proceed is called from recoveryTasks. If not invoke failover after attempts
                            Dictionary<Guid, AsyncTaskStatus> tasks =
                                    (Dictionary<Guid, AsyncTaskStatus>)ResourceManager.Instance.RunVdsCommand(
                                            VDSCommandType.HSMGetAllTasksStatuses,
                                            new VdsIdVDSCommandParametersBase(mCurrentVdsId.Value)).ReturnValue;
                            //Consider nulls and Unknown tasks as can not rely and reset irs
                            if (tasks == null ||
                                tasks.Where(
                                        a => a.Value.Status != AsyncTaskStatusEnum.unknown).Count() <= 0)
                            {
                                // Clearing the proxy makes the next IrsProxy read run host
                                // selection again.
                                mIrsProxy = null;
                            }
                            else if (_errorAttempts < Config.GetValue<int>(ConfigValues.SPMFailOverAttempts))
                            {
                                // Counted only while the host still reports known tasks; the
                                // counter is not reset by a later successful poll.
                                _errorAttempts++;
                                QLogger.Instance.WarnFormat("failed getting spm status for pool {0}:{1}, attempt number {2}",
                                    _storagePoolId, storagePool.name, _errorAttempts);
                            }
                            else
                            {
                                mIrsProxy = null;
                                _errorAttempts = 0;
                            }
                        }
                    }
                    else if (vdsReturnValue != null && vdsReturnValue.Succeeded &&
                             ((SpmStatusResult)vdsReturnValue.ReturnValue).SpmStatus == SpmStatus.SPM)
                    {
                        //move storage from problematic to up status
                        if (storagePool.status == StoragePoolStatus.Problematic ||
                            storagePool.status == StoragePoolStatus.Contend)
                        {
                            storagePool.status = StoragePoolStatus.Up;
                            DbFacade.Instance.UpdateStoragePool(storagePool);
                            ResourceManager.Instance.StoragePoolStatusChanged(storagePool.id, storagePool.status);
                        }
                    }
                    // Requested on every poll, even after the status checks above failed;
                    // IgnoreFailoverLimit lets that command fail over without the usual cap. A
                    // null ReturnValue makes the unboxing cast throw, which ends this poll through
                    // the handler's catch.
                    KeyValuePair<storage_pool, List<storage_domains>> poolInfo =
                            (KeyValuePair<storage_pool, List<storage_domains>>)
                            ResourceManager.Instance.RunVdsCommand(VDSCommandType.GetStoragePoolInfo,
                                    new GetStoragePoolInfoVDSCommandParameters(_storagePoolId)
                                    { IgnoreFailoverLimit = true }).
                                    ReturnValue;
                    // Collects the ids the SPM reported, so that database domains missing from the
                    // report can be detached below.
                    HashSet<Guid> domainsIdsFromIrs = new HashSet<Guid>();
                    foreach (storage_domains data in poolInfo.Value)
                    {
                        domainsIdsFromIrs.Add(data.id);
                        // ProceedStorageDomain may throw IRSNoMasterDomainException; that ends
                        // this loop and skips the detach pass below for this poll.
                        ProceedStorageDomain(data);
                    }
                    {
                        // Detach pass: database domains of this pool that the SPM did not report
                        // lose their pool mapping.
                        List<storage_domains> domains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(_storagePoolId);
                        foreach (storage_domains data in domains)
                        {
                            // Locked domains are kept even when they are not reported.
                            if (data.status != StorageDomainStatus.Locked && !domainsIdsFromIrs.Contains(data.id))
                            {
                                // RequiresNew commits each removal in its own transaction,
                                // independent of the suppressed scope the poll runs under.
                                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                                {
                                    DbFacade.Instance.RemoveStoragePoolIsoMap(_storagePoolId, data.id);
                                    scope.Complete();
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reconciles one domain as reported by the SPM with the database. It checks that the
            /// master designation agrees, adds or updates the pool-domain mapping, writes dynamic
            /// data, and raises low-space audit entries.
            /// </summary>
            private void ProceedStorageDomain(storage_domains data)
            {
#pragma warning disable 612,618
                storage_domain_static storName = DbFacade.Instance.GetStorageDomainStaticById(data.id);
                if (storName != null)
                {
                    // A reported type of Unknown is not treated as a disagreement; only a definite
                    // non-master type for a domain stored as master is.
                    if (storName.storage_domain_type == StorageDomainType.Master
                        && data.storage_domain_type != StorageDomainType.Master
                        && data.storage_domain_type != StorageDomainType.Unknown)
                    {
                        //if domain is master in TELVATIX DB but irs reports it is not - means the domain is not in master status in irs
                        //move telvatix to problematic and domain to inactive
                        ResourceManager.Instance.EventListener.MasterDomainNotOperational(storName.id, data.storage_pool_id.Value);
                        QLogger.Instance.WarnFormat("Master domain is NOT is sync between RHEVH and Storage. Domain: {0} marked as master in TELVATIX and not in the storage", storName.storage_name);
                        AuditLogableBase logable = new AuditLogableBase();
                        logable.AddCustomValue("DomainName", storName.storage_name);
                        AuditLogDirector.log(logable, AuditLogType.SYSTEM_MASTER_DOMAIN_NOT_IN_SYNC);
                        // Throwing aborts the remaining domains of this poll and skips the detach
                        // pass in ProceedStoragePoolStats.
                        throw new IRSNoMasterDomainException("Missmatch between master in Telvatix and Calveren");
                    }

                    storage_pool_iso_map curDomainPoolMap =
                            DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(data.id, _storagePoolId);
                    bool updateData = false;
                    // Unmapped domain: the pool id is set on the data before its map data is
                    // taken, so the new mapping points at this pool.
                    if (curDomainPoolMap == null)
                    {
                        data.storage_pool_id = _storagePoolId;
                        DbFacade.Instance.AddStoragePoolIsoMap(data.StoragePoolIsoMapData);
                        updateData = true;
                    }
                    else
                    {
                        // A Locked mapping is never overwritten, and an unchanged status causes no
                        // write.
                        if (curDomainPoolMap.status != StorageDomainStatus.Locked && curDomainPoolMap.status != data.status)
                        {
                            DbFacade.Instance.UpdateStoragePoolIsoMap(data.StoragePoolIsoMapData);
                            // When the master domain becomes InActive, its pool is moved to
                            // Maintanance in the database and listeners are notified.
                            if (data.status == StorageDomainStatus.InActive && storName.storage_domain_type == StorageDomainType.Master)
                            {
                                storage_pool spool = DbFacade.Instance.GetStoragePoolById(curDomainPoolMap.storage_pool_id.Value);
                                if (spool != null)
                                {
                                    spool.status = StoragePoolStatus.Maintanance;
                                    DbFacade.Instance.UpdateStoragePool(spool);
                                    ResourceManager.Instance.EventListener.StoragePoolStatusChanged(spool.id, StoragePoolStatus.Maintanance);
                                }
                            }
                            updateData = true;
                        }
                    }

                    //Update domain dynamic data on each change - and when the domain is active
                    if (updateData || data.status.Value == StorageDomainStatus.Active)
                    {
                        // Written when the mapping changed or whenever the domain is Active, so
                        // active domains get fresh size data on every poll.
                        DbFacade.Instance.UpdateStorageDomainDynamyc(data.StorageDynamicData);

                        //Check for triggered event
                        if (data.available_disk_size != null && data.used_disk_size != null)
                        {
                            // Computed from the domain's available and used sizes; the code only
                            // requires both to be non-null.
                            int percentFree = data.StorageDynamicData.freeDiskPercent;
                            AuditLogType action = AuditLogType.UNASSIGNED;
                            // A value above the critical threshold and at or below the low
                            // threshold logs a low-space entry; at or below critical, it logs an
                            // error entry. With critical = 5 and low = 10: 8 gives LOW, 5 gives
                            // ERROR, 11 logs nothing.
                            if (percentFree > Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow)
                                    && percentFree <= Config.GetValue<int>(ConfigValues.FreeSpaceLow))
                            {
                                action = AuditLogType.IRS_DISK_SPACE_LOW;
                            }
                            else if (percentFree <= Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow))
                            {
                                action = AuditLogType.IRS_DISK_SPACE_LOW_ERROR;
                            }
                            if (action != AuditLogType.UNASSIGNED)
                            {
                                AuditLogableBase logable = new AuditLogableBase();
                                logable.StorageDomain = data;
                                logable.StoragePoolId = _storagePoolId;
                                logable.AddCustomValue("DiskSpace", data.available_disk_size.ToString());
                                logable.EndTime = DateTime.Now.AddDays(1);
                                logable.ObjectId = data.id.ToString();
                                AuditLogDirector.log(logable, action);
                            }
                        }
                    }
                }
#pragma warning restore 612,618
            }

            /// <summary>
            /// Returns the live set, not a copy: Failover adds to it and ExecuteVDSCommand clears
            /// it through this property.
            /// </summary>
            internal HashSet<int> TriedVdssList
            {
                get { return mTriedVdssList; }
            }

            /// <summary>
            /// initialize irs postmortem state
            /// </summary>
            internal void Init(VDS vds)
            {
                // Records the chosen host as current. mCurrentHostIp and mCurrentIrsHost both
                // receive the host name; the port is used when the proxy URL is built.
                mCurrentVdsId = vds.vds_id;
                mIrsPort = vds.port;
                mCurrentHostIp = vds.host_name;
                mCurrentIrsHost = vds.host_name;
            }

            /// <summary>
            /// stop the monitor on the old server
            /// </summary>
            /// <returns></returns>
            internal bool Failover()
            {
                // The proxy is dropped first, so the next IrsProxy read reselects a host whether
                // or not this failover succeeds.
                mIrsProxy = null;
                bool rc = false;
                // With no current host nothing can be stopped, rc stays false, and the method
                // returns false.
                if (mCurrentVdsId.HasValue)
                {
                    try
                    {
                        VDSReturnValue ret = ResourceManager.Instance.RunVdsCommand(
                            VDSCommandType.SpmStatus,
                            new SpmStatusVDSCommandParameters(mCurrentVdsId.Value, _storagePoolId));
                        if ((ret != null) && (ret.Succeeded))
                        {
                            // SpmStop is sent only to a host reporting SPM or Contend, and its
                            // success decides rc; any other status means there is no SPM role to
                            // stop.
                            if ((((SpmStatusResult)ret.ReturnValue).SpmStatus == SpmStatus.SPM) ||
                                    (((SpmStatusResult)ret.ReturnValue).SpmStatus == SpmStatus.Contend))
                            {
                                rc =
                                        ResourceManager.Instance.RunVdsCommand(
                                               VDSCommandType.SpmStop, new SpmStopVDSCommandParameters(mCurrentVdsId.Value, _storagePoolId)).Succeeded;

                            }
                            else
                            {
                                rc = true;
                            }
                        }
                        else
                        {
                            // A failed or null status call still lets failover proceed.
                            rc = true;
                        }
                    }
                    catch
                    {
                        // ignoring - no contact with the server
                        QLogger.Instance.ErrorFormat("Could not get spm status on host {0} for spmStop.", mCurrentIrsHost);
                        // An exception while contacting the host is treated as "unreachable" and
                        // failover proceeds.
                        rc = true;
                    }
                }
                // rc is false only when there is no current host or when SpmStop failed; otherwise
                // the host is marked as tried so the next selection skips it.
                if (rc)
                {
                    QLogger.Instance.InfoFormat(
                            "Irs placed on server {0} failed. Proceed Failover", mCurrentHostIp);

                    //mark vds as tried.
                    mTriedVdssList.Add(mCurrentVdsId.Value);
                    return true;
                }
                QLogger.Instance.ErrorFormat("IRS failover failed - cant allocate vds server");
                return false;
            }

           

            /// <summary>
            /// Builds the proxy on first use after a reset. Unless the pool is Uninitialized, it
            /// runs host selection, creates an XML-RPC proxy over http or https with a client
            /// certificate, and queues a background check that raises StoragePoolUpEvent when the
            /// pool's master is up.
            /// </summary>
            internal IIrsServer IrsProxy
            {
                get
                {
                    if (mIrsProxy == null)
                    {
#pragma warning disable 612,618
                        storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
                        // An Uninitialized pool gets no proxy, so ExecuteVDSCommand reports
                        // "Cannot allocate IRS server".
                        if (storagePool.status != StoragePoolStatus.Uninitialized)
                        {
                            string host;
                            // Host selection runs in its own RequiresNew scope. If hostFromVds
                            // throws, the scope is disposed without Complete, and the exception
                            // reaches the caller of IrsProxy.
                            using (TransactionScope scope =
                                    new TransactionScope(TransactionScopeOption.RequiresNew,
                                                         new TransactionOptions
                                                         { IsolationLevel = IsolationLevel.ReadUncommitted }))
                            {
                                host = hostFromVds;
                                scope.Complete();
                            }


                            if (host != null)
                            {

                                // The proxy is built only when selection returned a host name;
                                // otherwise mIrsProxy stays null and the next read tries selection
                                // again.
                                mIrsProxy = XmlRpcProxyGen.Create<IIrsServer>();
                                if (!Config.GetValue<bool>(ConfigValues.UseSecureConnectionWithServers))
                                {
                                    mIrsProxy.Url = "http://" + host + ":" + mIrsPort;
                                }
                                else
                                {
                                    string certPath = Config.GetValue<String>(ConfigValues.CertificateFileName);
                                    mIrsProxy.Url = "https://" + host + ":" + mIrsPort;
                                    // The certificate is loaded from the configured file with the
                                    // configured password and is attached as a client certificate
                                    // for the TLS connection.
                                    X509Certificate cert = new X509Certificate(certPath,
                                            Config.GetValue<string>(ConfigValues.CertificatePassword));
                                    mIrsProxy.ClientCertificates.Add(cert);
                                }
                                mLogger = new XmlRpcLogger();
                                // vdsTimeout is given in seconds and converted to milliseconds;
                                // the logger is attached after the URL and timeout are set.
                                mIrsProxy.Timeout = Config.GetValue<int>(ConfigValues.vdsTimeout) * 1000;
                                mLogger.Attach(mIrsProxy);

                                //check if the pool is up (it is up only if initialized is up)
                                //this is done for data center recovery, in order to recover data center when 
                                //host pools is up.
                                //this in not performed in the pool has no SPM.
                                ThreadPool.QueueUserWorkItem(delegate
                                                             {
                                                                 try
                                                                 {
                                                                     // Runs on a thread-pool thread, outside syncObj, so
                                                                     // the up-event work does not hold the pool lock. It
                                                                     // uses the pool object read before selection, and
                                                                     // its errors are only logged.
                                                                     if (
                                                                             DbFacade.Instance.IsStoragePoolMasterUp(
                                                                                     _storagePoolId))
                                                                     {
                                                                         ResourceManager.Instance.EventListener.
                                                                                 StoragePoolUpEvent(storagePool,
                                                                                         _isSpmStartCalled);
                                                                     }
                                                                 }
                                                                 catch (Exception e)
                                                                 {
                                                                     QLogger.Instance.Error("Error in StoragePoolUpEvent - ", e);
                                                                 }
                                                             });
                            }
                        }
#pragma warning restore 612,618
                    }
                    // Null when the pool is Uninitialized or no host could be selected.
                    return mIrsProxy;
                }
            }

            /// <summary>
            /// Candidates are Up hosts of this pool that are neither tried nor current. The Where
            /// filter is deferred, so each enumeration reads TriedVdssList again at that moment.
            /// </summary>
            private IEnumerable<VDS> GetVdssInPool()
            {
                int curVdsId = mCurrentVdsId ?? -1;
#pragma warning disable 612,618
                return
                DbFacade.Instance.GetAllFrom_vds().Where(s => s.status == VDSStatus.Up
                    && s.storage_pool_id == _storagePoolId
                    && (!(TriedVdssList.Contains(s.vds_id))) && s.vds_id != curVdsId);
#pragma warning restore 612,618
            }

            /// <summary>
            /// Validate if there are still vdss in pool for spm selection
            /// </summary>
            internal bool HasVdssForSpmSelection
            {
                // True when at least one untried Up host other than the current one exists; this
                // reads the candidate list directly and does not trigger selection.
                get
                {
                    //no need to call CurrentVdsId - since it refreshes the SPM (isValid is in CurrentVdsId)
                    return GetVdssInPool().Count() > 0;
                }
            }

            //Request vds name from vdsm or return null.
            private string hostFromVds
            {
                get
                {

                    // Cleared on every selection, so it reports only whether this selection
                    // started SPM.
                    _isSpmStartCalled = false;

                    string hostName = null;
                    int curVdsId = mCurrentVdsId ?? -1;
                    IEnumerable<VDS> vdsByPool = GetVdssInPool();
#pragma warning disable 612,618
                    storage_pool storagePoolById = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
#pragma warning restore 612,618
                    StoragePoolStatus poolStatus = storagePoolById.status;
                    // Before choosing a host, the pool is moved to Problematic ("searching new
                    // SPM") unless it already is. If that status change throws, the exception is
                    // wrapped as IRSStoragePoolStatusException, which ExecuteVDSCommand rethrows
                    // unchanged.
                    if (poolStatus != StoragePoolStatus.Problematic)
                    {
                        try
                        {
                            ResourceManager.Instance.EventListener.StoragePoolStatusChange(
                                    _storagePoolId, StoragePoolStatus.Problematic,
                                    AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC_SEARCHING_NEW_SPM, VdcBllErrors.StoragePoolProblematic);
                        }
                        catch (Exception ex)
                        {
                            throw new IRSStoragePoolStatusException(ex);
                        }
                    }

                    VDS selectedVds = null;
                    SpmStatusResult spmStatus = null;

                    // Picks uniformly among the candidates: with hosts {3, 7, 9}, rnd.Next(3)
                    // yields index 0, 1 or 2. When there are no candidates, it falls back to the
                    // current host if that host is untried and Up.
                    if (vdsByPool.Count() != 0)
                    {
                        // A new Random is created per selection, seeded from the clock.
                        Random rnd = new Random();
                        // Get random vds that is not is tried vds list
                        selectedVds = vdsByPool.ToList()[rnd.Next(vdsByPool.Count())];
                    }
                    else if ((curVdsId != -1) && (!TriedVdssList.Contains(curVdsId)))
                    {
                        // The fallback host is dropped if its database status is not Up.
                        selectedVds = DbFacade.Instance.GetVdsByVdsId(curVdsId);
                        if (selectedVds.status != VDSStatus.Up)
                        {
                            selectedVds = null;
                        }
                    }

                    if (selectedVds != null)
                    {
                        // Recorded as current before SPM is queried, so later steps, and failover
                        // after an exception, act on this host.
                        mCurrentVdsId = selectedVds.vds_id;
                        VDSReturnValue ret = ResourceManager.Instance.RunVdsCommand(
                            VDSCommandType.SpmStatus,
                            new SpmStatusVDSCommandParameters(selectedVds.vds_id, _storagePoolId));
                        // The cast yields null when the status call returned no value; that case
                        // is handled in the else branch below.
                        spmStatus = (SpmStatusResult)ret.ReturnValue;

                        if (spmStatus != null)
                        {
                            bool needDisconnect = false;

                            QLogger.Instance.InfoFormat("hostFromVds::selectedVds - {0}, spmStatus {1}, storage pool {2}", selectedVds.vds_name, spmStatus.SpmStatus.ToString(), storagePoolById.name);
                            // NOT_STICKY_MEMBER means the host is not connected to the pool. It is
                            // connected using the pool's master domain and master version, and its
                            // status is queried again; needDisconnect records that the connection
                            // must be undone if the host is not kept.
                            if (spmStatus.SpmStatus == SpmStatus.NOT_STICKY_MEMBER)
                            {
                                Guid masterDomain = DbFacade.Instance.GetMasterStorageDomainByPoolId(_storagePoolId);

                                VDSReturnValue retVal = ResourceManager.Instance.RunVdsCommand(VDSCommandType.ConnectStoragePool,
                                       new ConnectStoragePoolVDSCommandParameters(selectedVds.vds_id,
                                               _storagePoolId, selectedVds.vds_spm_id.Value, masterDomain, storagePoolById.master_domain_version));
                                // A no-master failure is rethrown as is (ExecuteVDSCommand may
                                // then mark the master not operational); any other connect failure
                                // becomes IRSNonOperationalException, which leads to failover.
                                if ((!retVal.Succeeded) && (retVal.ExceptionObject is IRSNoMasterDomainException))
                                {
                                    throw (IRSNoMasterDomainException)retVal.ExceptionObject;
                                }
                                else if (!retVal.Succeeded)
                                {
                                    throw new IRSNonOperationalException("Could not connect host to Data Center(Storage issue)");
                                }
                                else
                                {
                                    needDisconnect = true;
                                }

                                spmStatus =
                                        (SpmStatusResult)ResourceManager.Instance.RunVdsCommand(
                                                VDSCommandType.SpmStatus,
                                                new SpmStatusVDSCommandParameters(selectedVds.vds_id, _storagePoolId)).
                                                ReturnValue;
                                QLogger.Instance.InfoFormat("hostFromVds::Connected host to pool - selectedVds - {0}, spmStatus {1}, storage pool {2}", selectedVds.vds_name, spmStatus.SpmStatus.ToString(), storagePoolById.name);
                            }

                            //If the vds is not sticky for the pool but has spm lock, try to failover
                            //This should be tested with storage failure in the beginning of host- session id >0
                            //But spmlver is -1
                            // if the vds communication with storage is fine or spm we need not failover
                            VDS connectedVds = selectedVds;
                            // May return with selectedVds unchanged, replace it with another host
                            // already holding SPM, set it to null when fencing is refused or
                            // fails, or start SPM on it.
                            spmStatus = HandleSpmStatusResult(curVdsId, vdsByPool, storagePoolById, ref selectedVds, spmStatus);

                            if (selectedVds != null)
                            {
                                hostName = HandleSelectedVdsForSPM(storagePoolById, ref selectedVds, ref spmStatus, poolStatus);
                            }
                            else
                            {
                                // No usable host: the current id is cleared, so IrsProxy stays
                                // null.
                                mCurrentVdsId = null;
                            }
                            // Uses connectedVds because selectedVds is null here; only a host that
                            // this selection connected is disconnected.
                            if ((needDisconnect) && (selectedVds == null))
                            {
                                ResourceManager.Instance.RunVdsCommand(VDSCommandType.DisconnectStoragePool,
                                       new DisconnectStoragePoolVDSCommandParameters(connectedVds.vds_id,
                                               _storagePoolId, connectedVds.vds_spm_id.Value));
                            }
                        }
                        else
                        {
                            // A null status is logged; when the cause was a missing master domain,
                            // that exception is rethrown so ExecuteVDSCommand can handle it.
                            QLogger.Instance.InfoFormat("hostFromVds::selectedVds - {0}, spmStatus returned null!", selectedVds.vds_name);
                            if (ret.ExceptionObject is IRSNoMasterDomainException)
                                throw ret.ExceptionObject;
                        }
                    }
                    return hostName;
                }
            }

            /// <summary>
            /// Will start spm , up spm vds, update db, etc
            /// </summary>
            /// <param name="storagePool"></param>
            /// <param name="selectedVds"></param>
            /// <param name="spmStatus"></param>
            /// <param name="prevStatus"></param>
            /// <returns></returns>
            private string HandleSelectedVdsForSPM(storage_pool storagePool, ref VDS selectedVds, ref SpmStatusResult spmStatus, StoragePoolStatus prevStatus)
            {
                // Remains null unless the host reports SPM, so IrsProxy builds no proxy in that
                // case.
                string hostName = null;
                // A host that did not end up SPM is dropped: the pool goes to Problematic, its SPM
                // host is cleared in the database, and the caller sees selectedVds as null.
                if (spmStatus == null || spmStatus.SpmStatus != SpmStatus.SPM)
                {
                    MovePoolToProblematicInDB(storagePool);
                    selectedVds = null;

                    QLogger.Instance.InfoFormat(
                        "spm start treatment ended and status is not SPM!!! status: {0} - setting selectedVds to null!", spmStatus.SpmStatus.ToString());
                }
                else
                {
                    // Stores the host as current, along with its port and host name, for the proxy
                    // URL and for failover.
                    Init(selectedVds);

                    // The pool row records the SPM's lease version and host id before it is saved
                    // below.
                    storagePool.LVER = spmStatus.SpmLVER;
                    storagePool.spm_vds_id = selectedVds.vds_id;

                    // prevStatus is the status read before selection set Problematic. It is
                    // restored unless it was NotOperational or Problematic, in which case the pool
                    // becomes Up; for example Contend stays Contend, and Problematic becomes Up.
                    if (prevStatus != StoragePoolStatus.NotOperational && prevStatus != StoragePoolStatus.Problematic)
                    {
                        storagePool.status = prevStatus;
                    }
                    else
                    {
                        storagePool.status = StoragePoolStatus.Up;
                    }

                    DbFacade.Instance.UpdateStoragePool(storagePool);
                    ResourceManager.Instance.StoragePoolStatusChanged(storagePool.id, storagePool.status);

                    hostName = selectedVds.host_name;
                    QLogger.Instance.InfoFormat("Initialize Irs proxy from vds: {0}", hostName);
                    AuditLogableBase logable = new AuditLogableBase(selectedVds.vds_id);
                    logable.AddCustomValue("ServerIp", hostName);
                    AuditLogDirector.log(logable, AuditLogType.IRS_HOSTED_ON_VDS);
                }
                return hostName;
            }

            /// <summary>
            /// Raises the Problematic event and clears the SPM host on the passed pool object
            /// before saving it, so callers holding that object see the cleared SPM host.
            /// </summary>
            private static void MovePoolToProblematicInDB(storage_pool storagePool)
            {
                ResourceManager.Instance.EventListener.StoragePoolStatusChange(
                        storagePool.id, StoragePoolStatus.Problematic, AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC,
                        VdcBllErrors.StoragePoolProblematic);

                // Cleared after the event is raised, on the caller's pool instance.
                storagePool.spm_vds_id = null;
                DbFacade.Instance.UpdateStoragePool(storagePool);
            }

            /// <summary>
            /// Change status if needed and kill other spm
            /// </summary>
            private SpmStatusResult HandleSpmStatusResult(int curVdsId, IEnumerable<VDS> vdsByPool, storage_pool storagePool, ref VDS selectedVds, SpmStatusResult spmStatus)
            {
                // Only an UNINITIALIZED status needs work (finding or fencing a previous SPM, then
                // starting SPM); any other status is returned unchanged.
                if (spmStatus.SpmStatus == SpmStatus.UNINITIALIZED)
                {
                    int prevId = -1;
                    bool startSpm = true;
                    // SpmId -1 means no previous SPM id is recorded; prevId stays -1 and SPM is
                    // started directly.
                    if (spmStatus.SpmId != -1)
                    {
                        //Only trying to stop prev vds - if host is shut down - getspmstatus will fail
                        //and then - assume that prev vds is down - so there is not need to stop
                        //because this operation is not so critical - except that we don't want to user the same spm
                        //id that may present - spm_stop may help in determining that spm id is free
                        int vdsToStop = -1;
                        VDS fromDB = null;
                        // The id is first matched against the selected host itself, then against
                        // the other candidates, and finally against the current host.
                        if (selectedVds.vds_spm_id.Value == spmStatus.SpmId)
                        {
                            vdsToStop = selectedVds.vds_id;
                        }
                        else
                        {
                            // Candidates exclude the current host, which is why the branch below
                            // checks it separately.
                            fromDB = vdsByPool.Where(vds => vds.vds_spm_id == spmStatus.SpmId).FirstOrDefault();
                            if (fromDB != null)
                            {
                                vdsToStop = fromDB.vds_id;
                            }
                            //otherwise, verify vds that has been selected from the master server is also the one that has the spm
                            // the master vds may not in vdsByPool as at this point the master is considered "invalid" 
                            // (not part of the vdsByPool list) but since we want to make sure it indeed has the spm id, need to check it explicitly
                            else if (curVdsId != -1)
                            {
                                // The current host counts only if it is present in the database,
                                // Up, and holds the reported SPM id.
                                VDS curVds = DbFacade.Instance.GetVdsByVdsId(curVdsId);
                                if (curVds != null && curVds.status == VDSStatus.Up)
                                {
                                    if (curVds.vds_spm_id == spmStatus.SpmId)
                                    {
                                        vdsToStop = curVdsId;
                                        fromDB = curVds;
                                    }
                                }
                            }
                        }



                        try
                        {
                            if (vdsToStop != -1)
                            {
                                // Asks the host holding the reported id for its own SPM status.
                                SpmStatusResult prevSpmStatus = (SpmStatusResult)ResourceManager.Instance.RunVdsCommand(VDSCommandType.SpmStatus,
                                                                                                                  new SpmStatusVDSCommandParameters(vdsToStop,
                                                                                                                                                    _storagePoolId)).
                                    ReturnValue;

                                QLogger.Instance.InfoFormat("SpmStatus on vds {0}: {1}", vdsToStop, prevSpmStatus == null ? "NULL" : prevSpmStatus.SpmStatus.ToString());

                                // If a different, known host already reports SPM, it is adopted as
                                // the selected host and no start is needed.
                                if (prevSpmStatus != null && prevSpmStatus.SpmStatus == SpmStatus.SPM)
                                {
                                    //there is another vds with spm on the storage pool.
                                    if (vdsToStop != selectedVds.vds_id && fromDB != null) //server is valid - but it is not the same --> use it - no start needed
                                    {
                                        selectedVds = fromDB;
                                        startSpm = false; //pool has active spm
                                        QLogger.Instance.InfoFormat("Using old spm server: {0}, no start needed", fromDB.vds_name);

                                        return prevSpmStatus;
                                    }
                                }
                                else if ((prevSpmStatus == null || prevSpmStatus.SpmStatus != SpmStatus.UNINITIALIZED) &&
                                         (fromDB == null || fromDB.status != VDSStatus.Up))
                                {
                                    // The holding host is not Up or not known, and its status is
                                    // not UNINITIALIZED, so the id is treated as stale; prevId
                                    // makes SpmStart aware of the previous id and drives the
                                    // fencing lookup below.
                                    prevId = spmStatus.SpmId;
                                }
                            }
                            else
                            {
                                // No host could be matched to the reported id, so the id is
                                // treated as stale without trying to stop anything.
                                QLogger.Instance.ErrorFormat("SPM Init: could not find reported vds or not up - pool:{0} vds_spm_id: {1}", storagePool.name, spmStatus.SpmId);
                                //Failed to reach the server - no need to try and stop - can't
                                prevId = spmStatus.SpmId;
                            }
                        }
                        catch
                        {
                            // A failed status call is treated like an unreachable host: the id is
                            // marked stale.
                            prevId = spmStatus.SpmId;
                        }
                    }
                    if (startSpm)
                    {
                        //Fencing stage - check if there is a db entry that points to the server with the spmid selected
                        // from this query we'll get the storage pool id and vds instance id 
#pragma warning disable 612,618
                        vds_spm_id_map record = DbFacade.Instance.Getvds_spm_id_mapByStoragePoolIdandVdsSPMId(_storagePoolId, prevId);
                        //if entry found, then fetch vds info from db and fence if agent defined.
                        if (record != null)
                        {
                            VDS oldSpmVds = DbFacade.Instance.GetVdsByVdsId(record.vds_id);
#pragma warning restore 612,618
                            if (oldSpmVds != null)
                            {
                                QLogger.Instance.InfoFormat("SPM selection - vds seems as spm {0} - {1}", oldSpmVds.vds_name,
                                        oldSpmVds.pm_enabled ? "trying to fence" : "fencing is off");
                                // A NonResponsive previous SPM stops selection: selectedVds
                                // becomes null, and hostFromVds then clears the current host.
                                if (oldSpmVds.status == VDSStatus.NonResponsive)
                                {
                                    QLogger.Instance.Warn("Fencing not needed, vds is non responsive.");
                                    selectedVds = null;  //reset the selectedVds since fencing failed,
                                    return spmStatus;
                                }
                                //Try to stop spmvds
                                ResourceManager.Instance.RunVdsCommand(
                                        VDSCommandType.SpmStop, new SpmStopVDSCommandParameters(oldSpmVds.vds_id, _storagePoolId));

                                //if the old vds with spm is not turned off for some reason and we decide to run spm on other vds
                                //we might find ourselves with the same id attached to two servers.
                                if (FenceVds(selectedVds, oldSpmVds))
                                {
#pragma warning disable 612,618
                                    // After a successful fence, the pool's SPM host is cleared and
                                    // the fence is reported as successful.
                                    storagePool.spm_vds_id = null;
#pragma warning restore 612,618
                                    DbFacade.Instance.UpdateStoragePool(storagePool);
                                    ResourceManager.Instance.EventListener.VdsFenced(oldSpmVds.vds_id, true);
                                }
                                else
                                {
                                    // With power management off or a failed fence, selection stops
                                    // instead of starting SPM elsewhere, and the failure is
                                    // reported.
                                    QLogger.Instance.Warn("Fencing is off or failed! - SPM selection is stopping!");
                                    selectedVds = null;  //reset the selectedVds since fencing failed
                                    ResourceManager.Instance.EventListener.VdsFenced(oldSpmVds.vds_id, false);
                                    return spmStatus;
                                }
                            }
                        }
                        //span SPM on vds
                        storagePool.status = StoragePoolStatus.Contend;
#pragma warning disable 612,618
                        // The pool is saved as Contend with the chosen host before SpmStart;
                        // Contend is one of the statuses the polling timer still handles.
                        storagePool.spm_vds_id = selectedVds.vds_id;
#pragma warning restore 612,618
                        DbFacade.Instance.UpdateStoragePool(storagePool);

                        QLogger.Instance.InfoFormat("starting spm on vds {0}, storage pool {1}, prevId {2}, LVER {3}", selectedVds.vds_name, storagePool.name, spmStatus.SpmId, spmStatus.SpmLVER);
                        //move to SPM start.                      
                        spmStatus =
                                (SpmStatusResult)ResourceManager.Instance.RunVdsCommand(
                                        VDSCommandType.SpmStart,
                                        new SpmStartVDSCommandParameters(selectedVds.vds_id, _storagePoolId,
                                                spmStatus.SpmId, spmStatus.SpmLVER, storagePool.recovery_mode, !(prevId == -1))).
                                        ReturnValue;
                        // SpmStart receives the previous id, the lease version, the recovery mode,
                        // and a flag that is true whenever prevId is not -1. Any result other than
                        // SPM moves the pool to Problematic and throws, which ends selection and
                        // leads to failover in ExecuteVDSCommand.
                        if (spmStatus != null && spmStatus.SpmStatus == SpmStatus.SPM)
                        {
                            _isSpmStartCalled = true;
                        }
                        else
                        {
                            //Store in DB that no spm is running
                            MovePoolToProblematicInDB(storagePool);
                            throw new IrsSpmStartFailedException();
                        }
                    }
                }
                return spmStatus;
            }

            /// <summary>
            /// call fence command for vds
            /// </summary>
            private static bool FenceVds(VDS selectedVds, VDS vdsToFenceObject)
            {
                //no poper pm_agent - can't fence. should alert and fail spm selection
                //this is done due to security issues - we would want to prevent the case where we connect the same id to two servers
                //instead we would prefer manual intervention
                if (vdsToFenceObject.pm_enabled)
                {
                    // The fence runs through the selected host with the old host's
                    // power-management settings, using a Restart action; only if it succeeds is
                    // the RestartVds listener result returned.
                    if (ResourceManager.Instance.RunVdsCommand(
                            VDSCommandType.FenceVds, new FenceVdsVDSCommandParameters(selectedVds.vds_id,
                            vdsToFenceObject.vds_id, vdsToFenceObject.ManagmentIp, vdsToFenceObject.pm_port.ToString(),
                            vdsToFenceObject.pm_type, vdsToFenceObject.pm_user,
                                    vdsToFenceObject.pm_password,
                            vdsToFenceObject.pm_options, FenceActionType.Restart)).Succeeded)
                    {
                        return ResourceManager.Instance.EventListener.RestartVds(vdsToFenceObject.vds_id);
                    }
                }
                return false;
            }

            internal string IsoPrefix
            {
                get
                {
                    // Locking syncObj is allowed from inside ExecuteVDSCommand because Monitor is
                    // reentrant for the same thread.
                    lock (syncObj)
                    {
                        // Cached once it is non-empty. If the pool info lacks "isoprefix" or the
                        // call fails, the value stays empty and the next read queries again.
                        if (String.IsNullOrEmpty(mIsoPrefix))
                        {
                            try
                            {
                                StoragePoolInfoReturnForXmlRpc storagePoolInfoReturn = IrsProxy.getStoragePoolInfo(_storagePoolId.ToString());
                                if (storagePoolInfoReturn.mStoragePoolInfo.Contains("isoprefix"))
                                {
                                    mIsoPrefix = storagePoolInfoReturn.mStoragePoolInfo["isoprefix"].ToString();
                                }
                            }
                            catch
                            {
                                QLogger.Instance.ErrorFormat("IrsBroker::IsoPrefix Failed to get IRS statistics.");
                            }
                        }
                        return mIsoPrefix;
                    }
                }
                set
                {
                    // The setter does not lock; setting it to empty forces a fetch on the next
                    // read.
                    mIsoPrefix = value;
                }
            }

            internal string IsoDirectory
            {
                get
                {
                    // Example: host "h" gives \\h\CD. When no host is cached, hostFromVds runs a
                    // full selection, with all its side effects.
                    return string.Format(@"\\{0}\CD", mCurrentIrsHost ?? hostFromVds);
                }
            }

            internal bool IsValid
            {
                // Reading IrsProxy may run host selection; IsValidWithoutSpmStart only checks the
                // cached proxy.
                get { return IrsProxy != null; }
            }

            internal bool IsValidWithoutSpmStart
            {
                get
                {
                    // No side effects: a null proxy means no host is currently selected.
                    return mIrsProxy != null;
                }
            }

            public int? CurrentVdsIdWithoutSpm
            {
                // Returns the stored id without triggering selection; null when none.
                get { return mCurrentVdsId; }
            }

            internal void ResetIrs()
            {
                // Clears the cached host, proxy and id, and the pool's SPM host in the database,
                // so the next IrsProxy read runs selection from scratch.
                mCurrentIrsHost = null;
                mIrsProxy = null;
                mCurrentVdsId = null;
#pragma warning disable 612,618
                storage_pool sp = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
                if (sp != null)
                {
                    sp.spm_vds_id = null;
                    DbFacade.Instance.UpdateStoragePool(sp);
                }
#pragma warning restore 612,618
            }

            internal int CurrentVdsId
            {
                // Reading this can trigger host selection through IrsProxy; it returns -1 when no
                // proxy is available.
                get
                {
                    if (IrsProxy == null)
                    {
                        return -1;
                    }
                    return mCurrentVdsId.Value;
                }
                set
                {
                    // -1 clears the id, and any other value is stored.
                    mCurrentVdsId = value != -1 ? (int?)value : null;
                }
            }

            /// <summary>
            /// Set by Init and read for the failover log message.
            /// </summary>
            private string mCurrentHostIp
            {
                get;
                set;
            }

            /// <summary>
            /// Set by Init and cleared by ResetIrs; IsoDirectory and the failover log use it.
            /// </summary>
            internal string mCurrentIrsHost
            {
                get;
                private set;
            }

            /// <summary>
            /// Cached XML-RPC proxy; null means the next IrsProxy read must select a host.
            /// </summary>
            private IIrsServer mIrsProxy
            {
                get;
                set;
            }

            private int mIrsPort
            {
                get;
                set;
            }

            //This object should be locked when running any operations that communicate with Vdsm.
            //Therefore, locking this throughout ExecuteVdsCommand.
            internal object syncObj = new object();
            /// <summary>
            /// Host id to the set of domains that host currently reports as unseen or in error.
            /// </summary>
            private readonly Dictionary<int, HashSet<Guid>> _vdssInProblem = new Dictionary<int, HashSet<Guid>>();
            /// <summary>
            /// Domain id to the set of hosts reporting it; kept in step with _vdssInProblem, so
            /// each pair appears in both maps.
            /// </summary>
            private readonly Dictionary<Guid, HashSet<int>> _domainsInProblem = new Dictionary<Guid, HashSet<int>>();
            /// <summary>
            /// One timeout per domain in problem; when it fires, ProcessDomainRecovery decides
            /// whether the domain or the reporting hosts are at fault.
            /// </summary>
            private Dictionary<Guid, Timer> _timers = new Dictionary<Guid, Timer>();
            /// <summary>
            /// Guards the three maps above; it is separate from syncObj, so domain reports do not
            /// wait for SPM commands.
            /// </summary>
            private readonly object _lockObject = new object();

            internal void UpdateVdsDomainsData(int vdsId, string vdsName, List<VDSDomainsData> data)
            {
                using (
                        var transaction =
                                new TransactionScope(TransactionScopeOption.Suppress,
                                        new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
                {
                    // Runs with the ambient transaction suppressed; reports are processed only for
                    // pools in Up or Problematic status.
                    var storagePool = DbFacade.Instance.GetStoragePoolById(_storagePoolId);
                    // Clear information only if pool supports monitoring.
                    if (storagePool != null)
                    {
                        // A missing pool or any other status leaves the problem maps untouched for
                        // this report.
                        if (storagePool.status == StoragePoolStatus.Up
                            || storagePool.status == StoragePoolStatus.Problematic)
                        {
                            lock (_lockObject)
                            {
                                try
                                {
#pragma warning disable 612,618
                                    var allDomainsInPoolIds = DbFacade.Instance.GetAllFromStorageDomains().Where(s => s.storage_pool_id == _storagePoolId && (s.status == StorageDomainStatus.Active || s.status == StorageDomainStatus.Unknown)).Select(a => a.id);
#pragma warning restore 612,618

                                    // Problem set for this host: active or unknown domains of the
                                    // pool that it did not report, plus reported ones with a
                                    // non-zero code. Example: pool {A, B, C}, report A with code 0
                                    // and B with code 1, gives {C} ∪ {B} = {B, C}.
                                    var ok = allDomainsInPoolIds.Except(data.Select(a => a.DomainId));
                                    var errs =
                                            data.Where(a => a.Code != 0).Select(a => a.DomainId).Intersect(
                                                    allDomainsInPoolIds);
                                    var notSeenDomainOrWithError = ok.Union(errs);
                                    // Check if vds has any brokenDomainsForVds.
                                    if (_vdssInProblem.ContainsKey(vdsId))
                                    {
                                        // Domains this host had in problem but no longer reports
                                        // are recovered for this host.
                                        var domainIdsForGettingSeenByVdsm =
                                                _vdssInProblem[vdsId].Except(notSeenDomainOrWithError).ToList();
                                        foreach (Guid domainId in domainIdsForGettingSeenByVdsm)
                                        {
                                            DomainRecoveredFromProblem(domainId, vdsId, vdsName);
                                        }
                                    }

                                    // Staying domains in problem.
                                    var domainIdsInProblem = notSeenDomainOrWithError.Intersect(_domainsInProblem.Select(a => a.Key));
                                    // Domains already in problem from other reports: this host is
                                    // added to their reporters.
                                    foreach (Guid domainId in domainIdsInProblem)
                                    {
                                        UpdateDomainInProblemData(domainId, vdsId, vdsName);
                                    }

                                    // New domains in problem.
                                    var newDomainsIdsInProblem = notSeenDomainOrWithError.Except(_domainsInProblem.Select(a => a.Key));
                                    // Domains entering problem for the first time get an entry and
                                    // a new timeout.
                                    foreach (Guid domainId in newDomainsIdsInProblem)
                                    {
                                        AddDomainInProblemData(domainId, vdsId, vdsName);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Removes the host from both maps and drops the domain entry when no reporter is left.
            /// A timer that fires later finds no entry and only removes itself.
            /// </summary>
            private void DomainRecoveredFromProblem(Guid domainId, int vdsId, string vdsName)
            {
                QLogger.Instance.WarnFormat("Domain {0} recovered from problem. vds: {1}", domainId, vdsName);
                ClearVds(vdsId, domainId);
                _domainsInProblem[domainId].Remove(vdsId);
                // An empty reporter set means every host recovered, so the domain leaves the map.
                if (_domainsInProblem[domainId].Count == 0)
                {
                    _domainsInProblem.Remove(domainId);
                }
            }

            private void AddDomainInProblemData(Guid domainId, int vdsId, string vdsName)
            {
                UpdateVdsInProblem(domainId, vdsId);
                // Starts the reporter set with this host alone, replacing any earlier set.
                _domainsInProblem[domainId] = new HashSet<int> { vdsId };
                QLogger.Instance.WarnFormat("domain {0} in problem. vds: {1}", domainId, vdsName);
                // The timeout is set in minutes: with a value of 5, the interval is 60 * 1000 * 5
                // = 300000 ms.
                Timer timer = new Timer(60 * 1000 * Config.GetValue<int>(ConfigValues.StorageDomainFalureTimeoutInMinutes));
                // Any earlier timer for this domain is disabled and removed before the new one is
                // stored.
                ClearTimer(domainId);
                _timers[domainId] = timer;
                timer.Elapsed += (a, e) =>
                {
                    try
                    {
                        // Disabled on its first run so that it acts once, because
                        // System.Timers.Timer repeats by default.
                        timer.Enabled = false;
                        lock (_lockObject)
                        {
                            // The domain may have recovered in the meantime; then there is nothing
                            // to process.
                            if (_domainsInProblem.ContainsKey(domainId))
                            {
                                ProcessDomainRecovery(domainId);
                            }
                            _timers.Remove(domainId);
                        }
                    }
                    catch { }
                };
                timer.Enabled = true;
            }

            private void UpdateDomainInProblemData(Guid domainId, int vdsId, string vdsName)
            {
                QLogger.Instance.WarnFormat("domain {0} still in problem. vds: {1}", domainId, vdsName);
                // The HashSet ignores a host that is already listed.
                _domainsInProblem[domainId].Add(vdsId);
                UpdateVdsInProblem(domainId, vdsId);
            }

            private void UpdateVdsInProblem(Guid domainId, int vdsId)
            {
                if (!_vdssInProblem.ContainsKey(vdsId))
                {
                    _vdssInProblem[vdsId] = new HashSet<Guid>();
                }
                _vdssInProblem[vdsId].Add(domainId);
            }

            /// <summary>
            /// Runs when a domain's timeout elapses. If some Up hosts in the pool do not report the
            /// problem, the reporting hosts are moved to non-operational (except for ISO or
            /// ImportExport domains). If every Up host reports it, the domain is moved to not
            /// operational. The domain's tracking is then cleared.
            /// </summary>
            private void ProcessDomainRecovery(Guid domainId)
            {
                using (
                       TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress,
                                                                   new TransactionOptions
                                                                   { IsolationLevel = IsolationLevel.ReadUncommitted }))
                {
#pragma warning disable 612,618
                    var allVdsInPoolsIds =
                            DbFacade.Instance.GetAllFrom_vds().Where(s =>
                            s.status == VDSStatus.Up && s.storage_pool_id == _storagePoolId).Select(a => a.vds_id);
#pragma warning restore 612,618

                    // Example: Up hosts {1, 2, 3}, reporters {2}, gives {1, 3}, so the domain is
                    // seen by others and host 2 is the one moved.
                    IEnumerable<int> vssNotRepotingDomainProblem = allVdsInPoolsIds.Except(_domainsInProblem[domainId]);

                    if (vssNotRepotingDomainProblem.Count() > 0)
                    {
#pragma warning disable 612,618
                        storage_domain_static domain = DbFacade.Instance.GetStorageDomainStaticById(domainId);
#pragma warning restore 612,618
                        // For ISO and ImportExport domains, no host is moved; only a warning is
                        // logged.
                        if (domain.storage_domain_type != StorageDomainType.ImportExport && domain.storage_domain_type != StorageDomainType.ISO)
                        {
                            foreach (int vdsId in _domainsInProblem[domainId])
                            {
#pragma warning disable 612,618
                                VDS vds = DbFacade.Instance.GetVdsByVdsId(vdsId);
#pragma warning restore 612,618
                                if (vds == null)
                                {
                                    QLogger.Instance.WarnFormat("vds {0} not see domain {1}:{2} - cannot find vds in db!!", vdsId, domainId,
                                        domain.storage_name);
                                }
                                else
                                {
                                    // Hosts already in Maintenance or NonOperational are only
                                    // logged.
                                    if (vds.status != VDSStatus.Maintenance &&
                                            vds.status != VDSStatus.NonOperational)
                                    {

                                        QLogger.Instance.WarnFormat("vds {0} not see domain {1}:{2} moved to nonoperational", vds.vds_name,
                                            domainId, domain.storage_name);
                                        ResourceManager.Instance.EventListener.VdsNonOperational(vdsId,
                                                                                                 VdsMovedToNonOperationalType.Domain,
                                                                                                 true, true, domainId);
                                    }
                                    else
                                    {
                                        QLogger.Instance.WarnFormat(
                                            "vds {0} not see domain {1}:{2} - vds is in status {3}, no need to move to nonoperational", vds.vds_name, domainId,
                                            domain.storage_name, vds.status);

                                    }
                                }
                            }
                        }
                        else
                        {
                            QLogger.Instance.WarnFormat("Storage domain {0} not seen by one or more vdss, but its type {1}. Dont move vdss to not operational", domain.storage_name, domain.storage_type);
                        }
                    }
                    else
                    {
                        QLogger.Instance.WarnFormat("domain {0} moved to nonoperational.", domainId);
                        ResourceManager.Instance.EventListener.StorageDomainNotOperational(domainId, _storagePoolId);
                    }
                    // Each reporting host loses this domain from its own set before the domain
                    // entry is removed.
                    foreach (int id in _domainsInProblem[domainId])
                    {
                        ClearVds(id, domainId);
                    }
                    _domainsInProblem.Remove(domainId);
                    ClearTimer(domainId);
                    transaction.Complete();
                }
            }

            /// <summary>
            /// Disables the timer and removes it from the map; a handler that is already running
            /// removes its own entry anyway.
            /// </summary>
            private void ClearTimer(Guid domainId)
            {
                if (_timers.ContainsKey(domainId))
                {
                    _timers[domainId].Enabled = false;
                    _timers.Remove(domainId);
                }
            }

            private void ClearVds(int vdsId, Guid domainId)
            {
                // Relies on the host entry existing, which holds because both maps are updated
                // together.
                _vdssInProblem[vdsId].Remove(domainId);
                if (_vdssInProblem[vdsId].Count == 0)
                {
                    _vdssInProblem.Remove(vdsId);
                }
            }

            /// <summary>
            /// Clean all command resources.
            /// </summary>
            public void Dispose()
            {
                // Taken under syncObj so it cannot run during a command or a poll. ResetIrs also
                // clears the database SPM host, and _disposed prevents a running poll from
                // re-enabling the timer.
                lock (syncObj)
                {
                    QLogger.Instance.Debug("IrsProxyData::disposing");
                    ResetIrs();
                    _updatingTimer.Enabled = false;
                    _updatingTimer.Dispose();
                    _disposed = true;
                }
            }
        }
    }
}
