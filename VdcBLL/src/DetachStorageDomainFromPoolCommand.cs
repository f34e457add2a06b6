/*
 * CanDoAction gates ExecuteCommand, and ExecuteCommand overrides the connect and disconnect hooks
 * so that every host in the pool is involved, not a single host. Validation requires the domain to
 * be Inactive and mapped to the pool, with no snapshots or image groups on it. A master domain
 * also needs another Active domain in the pool, unless RemoveLast is set. The host detach result
 * is the value written to Succeeded, and AuditLogTypeValue reads that flag to pick the success or
 * failure log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.VDSCommands;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Detaches a domain from a pool: it locks the domain, connects all hosts, detaches on the
    /// host, refreshes and disconnects, then drops the pool mapping.
    /// </summary>
    internal class DetachStorageDomainFromPoolCommand : StorageDomainCommandBase
    {
        internal DetachStorageDomainFromPoolCommand(DetachStorageDomainFromPoolParameters parameters)
            : base(parameters)
        {
        }

        protected DetachStorageDomainFromPoolParameters DetachStorageDomainParameters
        {
            get { return Parameters as DetachStorageDomainFromPoolParameters; }
        }
        
        /// <summary>
        /// Always returns true; the results of connecting the hosts are not checked.
        /// </summary>
        protected override bool ConnectStorage()
        {
            bool returnValue = true;
            ConnectAllHostsToPool();
            
            return returnValue;
        }

        protected override void DisconnectStorage()
        {
            // One async refresh-and-disconnect operation per running host in the pool.
            SyncronizeNumberOfAsyncOperations sync =
                new SyncronizeNumberOfAsyncOperations(AllRunningVdssInPool.Count
                , InitAsyncOperationParameters()
                , new RefreshStoragePoolAndDisconnectAsyncOperationFactory());
            sync.Execute();
        }

        protected override void ExecuteCommand()
        {
            QLogger.Instance.Debug("Start detach storage domain");
            // With no StorageDomain loaded, no status change, host call or DB change happens, and
            // Succeeded is not set here.
            if (StorageDomain != null)
            {
                // Locking comes before any host contact, so the domain stays Locked through the
                // connect, detach and disconnect steps.
                SetStorageDomainStatus(StorageDomainStatus.Locked);
                
                QLogger.Instance.Debug(" Detach storage domain: before connect");
                // The return value is ignored because this override always returns true. The
                // detach is attempted however the host connections turned out.
                ConnectStorage();
                QLogger.Instance.Debug(" Detach storage domain: after connect");
                // The pool and domain ids come from the parameters, not from the loaded
                // StorageDomain. The pool's master_domain_version is sent with the call.
                VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                                    VDSCommandType.DetachStorageDomain,
                                                    new DetachStorageDomainVDSCommandParameters(DetachStorageDomainParameters.StoragePoolId,
                                                                DetachStorageDomainParameters.StorageDomainId, Guid.Empty, StoragePool.master_domain_version));
                QLogger.Instance.Debug(" Detach storage domain: after detach in vds");
                // Disconnect runs whatever the detach result, and before the mapping is removed,
                // so every running host is refreshed after the detach attempt.
                DisconnectStorage();
                QLogger.Instance.Debug(" Detach storage domain: after disconnect storage");
                // The mapping is removed even when the host detach failed.
                DbFacade.Instance.RemoveStoragePoolIsoMap(DetachStorageDomainParameters.StoragePoolId, StorageDomain.id);
                // After a successful ISO detach, the pool is reconnected.
                if (retVal.Succeeded && StorageDomain.storage_domain_type == StorageDomainType.ISO)
                {
                    // The result of this reconnect is not checked and has no effect on Succeeded.
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.ConnectStoragePool,
                        new IrsBaseVDSCommandParameters(DetachStorageDomainParameters.StoragePoolId));
                }
                Succeeded = retVal.Succeeded;

            }

            QLogger.Instance.Debug("End detach storage domain");
        }

        /// <summary>
        /// The value depends on Succeeded, so it is meaningful only after ExecuteCommand has run.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_REMOVE_STORAGE_FROM_POOL_FAILED;
                }
                return AuditLogType.USER_REMOVE_STORAGE_FROM_POOL;
            }
        }

        protected override bool CanDoAction()
        {
            // The base result is discarded. Only the chain below and the mapping checks decide the
            // outcome.
            base.CanDoAction();
            // The master-up check is skipped when detaching the master itself or while destroying
            // the pool.
            bool returnValue = CheckStoragePool()
                && CheckStorageDomain()
                && CheckStorageDomainStatus(StorageDomainStatus.InActive)
                && (StorageDomain.storage_domain_type == StorageDomainType.Master
                    || DetachStorageDomainParameters.DestroyingPool
                    ||  CheckMasterDomainIsUp()
                    );
            if (returnValue)
            {
                // The branches are tried in order, and each failure adds a single message. A
                // missing mapping is therefore reported before any volumes, and volumes before the
                // master rule.
                if (DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId
                        (StorageDomain.id, DetachStorageDomainParameters.StoragePoolId) == null)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_CONTAINED_STORAGE_DOMAIN.ToString());
                }
                else if (DbFacade.Instance.GetSnapshotsByStorageDomainId(StorageDomain.id).Count != 0 ||
                    DbFacade.Instance.Getimage_group_storage_domain_mapBystorage_domain_id(StorageDomain.id).Count != 0)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_DETACH_STORAGE_WITH_VOLUMES.ToString());
                }
                else if (!DetachStorageDomainParameters.RemoveLast
                    && StorageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    // was not called by destroy pool
                    // validate that in pool there are other active domains
                    List<storage_domains> storageDomains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(DetachStorageDomainParameters.StoragePoolId);
                    // The master can be detached only while another domain in the pool is Active.
                    if (storageDomains.FirstOrDefault(a => a.id != StorageDomain.id && a.status == StorageDomainStatus.Active) == null)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_DETACH_MASTER_STORAGE_DOMAIN.ToString());
                    }
                }
            }

            return returnValue;

        }
    }
}
