/*
 * Runs when a host comes up: it connects the host to its storage pool's servers and to the pool,
 * and sets it non-operational if storage setup fails. After a successful setup, when power
 * management is enabled, it fences (starts) the host through a proxy. If the host holds any SPM
 * role, it also moves a pool in Contend status to NotOperational. The fields filled during
 * ExecuteCommand are read by AuditLogTypeValue, which picks the audit type and raises fencing
 * alerts, so that property gives meaningful results only after execution.
 */
using System;
using System.Linq;
using System.Transactions;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// This command handles the initialization of a vds in the system.
    /// </summary>
    internal class InitVdsOnUpCommand : StorageHandlingCommandBase
    {
        private bool _vdsProxyFound;
        private bool _connectStorageSucceeded;
        private bool _connectPoolSucceeded;
        private FenceStatusReturnValue _fenceStatusReturnValue;
        /// <summary>
        /// Starts true, so a power-managed host for which no proxy was found still counts as fenced
        /// in AuditLogTypeValue.
        /// </summary>
        private bool _fencingSucceeded = true;

        internal InitVdsOnUpCommand(StoragePoolParametersBase parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }

        protected override void ExecuteCommand()
        {
            // connect to storage and pool  
            if (InitializeStorage())
            {
                // Fence the Vds
                FencingExecutor executor = new FencingExecutor(Vds, FenceActionType.Start);
                // Fencing runs only when power management is on and FindVdsToFence succeeds. The
                // return value is cast to FenceStatusReturnValue, which the audit property reads
                // later.
                if (Vds.pm_enabled && executor.FindVdsToFence())
                {
                    VDSReturnValue returnValue = executor.Fence();
                    _fencingSucceeded = returnValue.Succeeded;
                    _fenceStatusReturnValue = (FenceStatusReturnValue)returnValue.ReturnValue;
                    _vdsProxyFound = true;
                }

                //if this vds is spm, and the storage pool is Contend(3), change the pool to NotOperational(4)
                if (Vds.spm_status != VdsSpmStatus.None)
                {
                    storage_pool pool = DbFacade.Instance.GetStoragePoolById(Vds.storage_pool_id);
                    if (pool != null)
                    {
                        if (pool.status == StoragePoolStatus.Contend)
                        {
                            pool.status = StoragePoolStatus.NotOperational;
                            DbFacade.Instance.UpdateStoragePool(pool);
                            StoragePoolStatusHandler.PoolStatusChanged(pool.id, pool.status);
                        }
                    }
                }
            }
            else
            {
                // Storage setup failed, so the host is set non-operational for a domain reason;
                // the command itself still reports success.
                Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds,
                                           new SetNonOperationalVdsParameters(Vds.vds_id,
                                                                              VdsMovedToNonOperationalType.
                                                                                  Domain)
                                           { SaveToDb = true });
            }

            Succeeded = true;
        }

        private bool InitializeStorage()
        {
            bool result = false;

            // Points the command at the host's pool before StoragePool and AllRunningVdssInPool
            // are read below.
            StoragePoolId = Vds.storage_pool_id;

            //checking if this VDS is the first VDS to come up in this storage pool since the engine startup
            bool firstVds = AllRunningVdssInPool.Count() == 0;  // if this is the first VDS to run in this storage pool


            // When no host in the pool is up yet, SuppressCheck is set on the server connect
            // action. The action runs with its transaction suppressed.
            bool res = Backend.Instance.RunAction(VdcActionType.ConnectHostToStoragePoolServers,
                                           new StoragePoolParametersBase(Vds.storage_pool_id)
                                           {
                                               VdsId = Vds.vds_id,
                                               SuppressCheck = firstVds,
                                               TransactionScopeOption = TransactionScopeOption.Suppress
                                           }).Succeeded;

            // Goes on to the pool connect when the server connection succeeded. It also does so
            // when the connection failed but this is the first up host and the pool is already
            // initialized.
            if (res || (StoragePool.status != StoragePoolStatus.Uninitialized && firstVds))
            {
                //VDS may be Up and runnig without storage pool - therefore needs to be up
                _connectStorageSucceeded = true;

                try
                {
                    // Any exception from the pool connect, including a missing vds_spm_id value,
                    // is caught, logged and treated as a failed connect.
                    result = _connectPoolSucceeded = Backend.Instance.ResourceManager.RunVdsCommand(
                                    VDSCommandType.ConnectStoragePool,
                                    new ConnectStoragePoolVDSCommandParameters(Vds.vds_id, Vds.storage_pool_id, Vds.vds_spm_id.Value, MasterDomainIdFromDb, StoragePool.master_domain_version)).Succeeded;
                }
                catch (System.Exception)
                {
                    QLogger.Instance.
                        ErrorFormat("Could not connect host {0} to pool {1}", Vds.vds_name, StoragePool.name);
                    result = false;
                }
                // The first up host still returns true even when the pool connect failed, so it is
                // not set non-operational.
                result = result || firstVds;
            }
            else
            {
                // Server connection failed and this is not the first host. The result is true only
                // if the pool is missing or not Up, e.g. a pool in Contend still lets the host
                // pass.
                storage_pool oldPool = DbFacade.Instance.GetStoragePoolById(Vds.storage_pool_id);
                if (oldPool == null || oldPool.status != StoragePoolStatus.Up)
                {
                    result = true;
                }
            }

            return result;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Priority is storage failure, then pool failure, then the restart outcome when
                // power management is on; otherwise the result is UNASSIGNED.
                AuditLogType sucssed = AuditLogType.UNASSIGNED;
                if (!_connectStorageSucceeded)
                {
                    sucssed = AuditLogType.HSM_CONNECTION_FAILED;
                }
                else if (!_connectPoolSucceeded)
                {
                    sucssed = AuditLogType.STP_FORCE_CONNECT_SUCCEEDED;
                }
                else if (Vds.pm_enabled && _fencingSucceeded)
                {
                    sucssed = AuditLogType.VDS_RESTART_SUCCEEDED;
                }
                else if (Vds.pm_enabled && !_fencingSucceeded)
                {
                    sucssed = AuditLogType.VDS_RESTART_FAILED;
                }

                var logable = new AuditLogableBase(Vds.vds_id);
                // Reading this property raises alerts as a side effect. It reports a fence test
                // failure when no proxy was found or the fence status reports failure, or
                // fence-not-configured when power management is off.
                if (Vds.pm_enabled)
                {
                    if (!_vdsProxyFound)
                    {
                        logable.AddCustomValue("Reason", AuditLogDirector.GetMessage(AuditLogType.VDS_FENCE_FLAGGED_AS_RUN));
                        AlertDirector.Alert(logable, AuditLogType.VDS_ALERT_FENCE_TEST_FAILED);
                    }
                    else if (!_fenceStatusReturnValue.IsSucceeded)
                    {
                        logable.AddCustomValue("Reason", _fenceStatusReturnValue.Message);
                        AlertDirector.Alert(logable, AuditLogType.VDS_ALERT_FENCE_TEST_FAILED);
                    }
                }
                else
                {
                    AlertDirector.Alert(logable, AuditLogType.VDS_FENCE_NOT_CONFIGURED);
                }

                return sucssed;
            }
        }
    }
}
