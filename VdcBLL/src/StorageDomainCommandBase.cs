/*
 * Serves as the shared base for commands that act on a storage domain. It provides CanDoAction
 * validators, each returning a bool and adding a message key to ReturnValue.CanDoActionMessages on
 * failure. It also has helpers that connect or disconnect the domain through a per-storage-type
 * helper, write domain status through the pool–domain map, run host operations for the pool in
 * parallel batches, store LUNs with their connections, and pick a new master domain. The pool is
 * loaded lazily from the database and cached on first successful access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Collections;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class StorageDomainCommandBase : StorageHandlingCommandBase
    {
        /// <summary>
        /// Cache for StoragePool. It stays null while the pool id is absent or empty, so later
        /// reads try the lookup again.
        /// </summary>
        private storage_pool _storagePool;

        internal StorageDomainCommandBase(StorageDomainParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// An id set in the command parameters takes precedence; a missing or empty one falls back
        /// to the base value.
        /// </summary>
        public override Guid? StorageDomainId
        {
            get
            {
                return StorageDomainParametersBaseData != null && StorageDomainParametersBaseData.StorageDomainId != Guid.Empty
                           ? StorageDomainParametersBaseData.StorageDomainId
                           : base.StorageDomainId;
            }
        }

        protected bool IsDomainActive(Guid domainId, Guid? storagePoolId)
        {
            return IsDomainActive(domainId, storagePoolId, ReturnValue.CanDoActionMessages);
        }

        /// <summary>
        /// Adds exactly one message on failure: not-exist when the domain has no record for that
        /// pool, and status-illegal when its status is null or anything other than Active.
        /// </summary>
        internal static bool IsDomainActive(Guid domainId, Guid? storagePoolId, List<string> messages)
        {
            var storageDomains = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(domainId, storagePoolId);
            if (storageDomains == null)
            {
                messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                return false;
            }
            if (storageDomains.status == null || storageDomains.status != StorageDomainStatus.Active)
            {
                messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the pool by id only on the first read that finds a non-empty id, then returns
        /// the cached object. It returns null when no pool id is set.
        /// </summary>
        public override storage_pool StoragePool
        {
            get
            {
                if (_storagePool == null)
                {
                    if (base.StoragePoolId.HasValue)
                    {
                        if (base.StoragePoolId != null && base.StoragePoolId != Guid.Empty)
                        {
                            _storagePool = DbFacade.Instance.GetStoragePoolById(base.StoragePoolId.Value);
                        }
                    }
                }
                return _storagePool;

            }
        }

        protected StorageDomainParametersBase StorageDomainParametersBaseData
        {
            get
            {
                return Parameters as StorageDomainParametersBase;
            }
        }

        /// <summary>
        /// The action-name message is added first, so it comes before any failure messages from the
        /// base checks.
        /// </summary>
        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__CONNECT.ToString());

            return base.CanDoAction();
        }

        protected bool CheckStorageDomainNameLengthValid()
        {
            bool returnValue = true;

            // A name exactly at the configured limit passes; one character more fails.
            if (StorageDomain.storage_name.Length > Config.GetValue<int>(ConfigValues.StorageDomainNameSizeLimit))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NAME_LENGTH_ILLEGAL.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Passes only when StorageDomain is set and its id also has a static record in the
        /// database.
        /// </summary>
        protected bool CheckStorageDomain()
        {
            bool returnValue = false;

            if (StorageDomain != null)
            {
                returnValue = DbFacade.Instance.GetStorageDomainStaticById(StorageDomain.id) != null;
            }

            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Returns false without a message when the domain or its status is null. The
        /// status-illegal message is added only if it is not already present, so repeated calls do
        /// not duplicate it.
        /// </summary>
        protected bool CheckStorageDomainStatus(StorageDomainStatus status)
        {
            bool returnValue = false;

            if (StorageDomain != null)
            {
                if (StorageDomain.status != null)
                {
                    returnValue = StorageDomain.status == status;
                    if (!returnValue && !ReturnValue.CanDoActionMessages.Contains(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString()))
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// A matching status is reported as an object-locked failure. A null domain or status
        /// returns false silently.
        /// </summary>
        protected bool CheckStorageDomainStatusNotEqual(StorageDomainStatus status)
        {
            bool returnValue = false;

            if (StorageDomain != null)
            {
                if (StorageDomain.status != null)
                {
                    returnValue = StorageDomain.status != status;
                    if (!returnValue)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_LOCKED.ToString());
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The domain passes only when no pool map rows refer to it, meaning it is attached to no
        /// pool.
        /// </summary>
        protected bool CheckStorageDomainNotInPool()
        {
            bool returnValue = false;
            if (StorageDomain != null)
            {
                returnValue = DbFacade.Instance.GetStoragePoolIsoMapByIsoId(StorageDomain.id).Count == 0;
                if (!returnValue)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
                }
            }
            return returnValue;
        }

        protected bool CheckStorageDomainSharedStatusNotLocked()
        {
            // A null StorageDomain fails here and adds the message, unlike the status checks
            // above.
            bool returnValue = StorageDomain != null && StorageDomain.storage_domain_shared_status != StorageDomainSharedStatus.Locked;

            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Data domains always pass. Any other type fails if the pool already has a domain of that
        /// type. For example, adding a second ISO domain to a pool that has one is rejected.
        /// </summary>
        protected bool CheckStorageDomainType()
        {
            bool returnValue = true;

            if (StorageDomain.storage_domain_type != StorageDomainType.Data)
            {
                List<storage_domain_static> storageDomains = DbFacade.Instance.GetStorageDomainsByStoragePool(StoragePool.id);

                if (storageDomains.Where(a => a.storage_domain_type == StorageDomain.storage_domain_type).Count() != 0)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_ADD_STORAGE_DOMAIN.ToString());
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Fails when no connection with this id is recorded.
        /// </summary>
        protected bool CheckStorageConnection(string storageDomainConnection)
        {
            bool returnValue = true;

            if (DbFacade.Instance.GetStorageServerConnectionById(storageDomainConnection) == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_CONNECTION_ALREADY_EXIST.ToString());
            }

            return returnValue;
        }

        protected bool CheckMasterDomainIsUp()
        {
            bool result = true;
            // Needs at least one domain in the pool that is both of type Master and Active.
            var masterDomainList = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id).Where(a => a.storage_domain_type == StorageDomainType.Master && a.status == StorageDomainStatus.Active);
            if (masterDomainList.Count() == 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MASTER_STORAGE_DOMAIN_NOT_ACTIVE.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Both connect and disconnect pick the helper by the domain's storage type and act for the
        /// current pool, so StorageDomain and StoragePool must both be set first.
        /// </summary>
        protected virtual bool ConnectStorage()
        {
            return StorageHelperDirector.Instance[StorageDomain.storage_type]
                                        .ConnectStorageToDomainByStoragePoolId(StorageDomain, StoragePool.id);
        }

        protected virtual void DisconnectStorage()
        {
            StorageHelperDirector.Instance[StorageDomain.storage_type]
                                 .DisconnectStorageFromDomainByStoragePoolId(StorageDomain, StoragePool.id);
        }

        /// <summary>
        /// Status is changed only for a domain attached to a pool. The change is written through
        /// the domain's pool-map record, not the domain record itself.
        /// </summary>
        protected void SetStorageDomainStatus(StorageDomainStatus status)
        {
            if (StorageDomain != null)
            {
                if (StorageDomain.storage_pool_id.HasValue)
                {
                    StorageDomain.status = status;
                    DbFacade.Instance.UpdateStoragePoolIsoMap(StorageDomain.StoragePoolIsoMapData);
                }
            }
        }

        protected void RefreshAllVdssInPool(bool connect)
        {
            // This list is the fourth operation parameter, after the three from
            // InitAsyncOperationParameters. Any host ids placed in it while the operations run are
            // read after Execute returns.
            var problematicHosts = new List<int>(); //ids of problematic hosts

            ArrayList param = InitAsyncOperationParameters();
            param.Add(problematicHosts);

            // Runs one refresh operation per running host in the pool.
            var laop = new SyncronizeNumberOfAsyncOperations(AllRunningVdssInPool.Count, param, new RefreshPoolSingleAsyncOperationFactory());

            laop.Execute();

            foreach (int hostId in problematicHosts)
            {
                //problematic host - host that could not access the storage domain on refresh
                Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds, new SetNonOperationalVdsParameters(hostId, VdcDAL.VdsMovedToNonOperationalType.Domain) { SaveToDb = true, StorageDomainId = StorageDomain.id });
            }
        }

        /// <summary>
        /// Adds the LUN, then makes sure each of its connections exists and is mapped to it. A
        /// known connection gets the stored id written back into the LUN's own connection object. A
        /// new one gets a fresh GUID string and the domain's storage type before it is inserted.
        /// The LUN–connection map row is added only when missing, so repeating the call for the
        /// same LUN adds no duplicate map rows.
        /// </summary>
        protected void ProceedLUNInDb(LUNs lun)
        {
            DbFacade.Instance.AddLUN(lun);
            foreach (var connection in lun.LunConnections)
            {
                var list = DbFacade.Instance.GetStorageServerConnection(connection);
                if (list.Count == 0)
                {
                    connection.id = Guid.NewGuid().ToString();
                    connection.storage_type = StorageDomain.storage_type;

                    DbFacade.Instance.InsertStorageServerConnection(connection);
                }
                else
                {
                    connection.id = list[0].id;
                }

                var lunConnection = DbFacade.Instance.GetLunsStorageMapByLunIdAndStorageServerConnection(lun.LUN_id, connection.id);
                if (lunConnection == null)
                {
                    DbFacade.Instance.AddLunsStorageMap(new LUN_storage_server_connection_map(lun.LUN_id, connection.id));
                }
            }
        }

        /// <summary>
        /// Runs one connect operation per running host in the pool, with no per-host failure
        /// handling.
        /// </summary>
        protected void ConnectAllHostsToPool()
        {
            var laop = new SyncronizeNumberOfAsyncOperations(AllRunningVdssInPool.Count, InitAsyncOperationParameters(), new ConnectSingleAsyncOperationFactory());
            laop.Execute();
        }

        /// <summary>
        /// Puts the running hosts, the domain and the pool at positions 0, 1 and 2. Callers add any
        /// further parameters after these.
        /// </summary>
        protected ArrayList InitAsyncOperationParameters()
        {
            return new ArrayList { AllRunningVdssInPool, StorageDomain, StoragePool };
        }

        /// <summary>
        /// Returns the first Data domain in the pool, other than the current one, whose status is
        /// Active or Unknown. Domains with no status are skipped. Returns null when there is no
        /// pool or no such domain.
        /// </summary>
        protected storage_domains GetNewMaster()
        {
            storage_domains newMaster = null;
            if (StoragePool != null)
            {
                List<storage_domains> masterList = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id);

                if (masterList.Count > 0)
                {
                    newMaster = masterList.Where(a =>
                                                 (StorageDomain == null || a.id != StorageDomain.id) &&
                                                 a.status.HasValue && (a.status.Value == VdcDAL.StorageDomainStatus.Active
                                                 || a.status.Value == VdcDAL.StorageDomainStatus.Unknown)
                                                 && a.storage_domain_type == VdcDAL.StorageDomainType.Data).FirstOrDefault();
                }
            }
            return newMaster;
        }
    }

}
