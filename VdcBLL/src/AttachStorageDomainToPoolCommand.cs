/*
 * Attaches a storage domain to a storage pool. For an uninitialized pool it runs
 * AddStoragePoolWithStorages with this single domain. Otherwise it records a Locked pool-domain
 * map, connects storage, asks the host to attach, disconnects, and marks the map InActive.
 * CanDoAction chains pool, domain, status and host checks, then rules on domains already in a
 * pool, version support, pool state, master domain state and storage type.
 * IsDomainOkForAttachToPool is static, so callers can check a domain against a pool with or
 * without collecting messages.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class AttachStorageDomainToPoolCommand : StorageDomainCommandBase
    {
        #region c'tors

        internal AttachStorageDomainToPoolCommand(StorageDomainPoolParametersBase parameters)
            : base(parameters)
        {
        }

        #endregion

        protected StorageDomainPoolParametersBase StorageDomainPoolParameters
        {
            get { return Parameters as StorageDomainPoolParametersBase; }
        }

        protected override void ExecuteCommand()
        {
            if (StorageDomain != null)
            {
                // An uninitialized pool is created with this domain instead of going through a
                // separate attach.
                if (StoragePool.status == StoragePoolStatus.Uninitialized)
                {
                    StoragePoolWithStoragesParameter tempVar = new StoragePoolWithStoragesParameter(StoragePool, new List<Guid>() { StorageDomain.id });
                    tempVar.SessionId = Parameters.SessionId;
                    // parameter for no impersonation, since this is the first time we initializing the pool
                    tempVar.IsInternal = true;
                    VdcReturnValueBase tmpVar = Backend.Instance.RunAction(VdcActionType.AddStoragePoolWithStorages, tempVar);
                    // Success mirrors the nested action's result.
                    Succeeded = tmpVar.Succeeded;
                }
                else
                {
                    storage_pool_iso_map spim = DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(StorageDomain.id, StorageDomainPoolParameters.StoragePoolId);
                    // If a map row already exists, nothing is done and Succeeded stays false.
                    if (spim == null)
                    {
                        // The row is inserted as Locked before connecting; if ConnectStorage
                        // fails, it stays Locked and Succeeded stays false.
                        spim = new storage_pool_iso_map(StorageDomain.id, StorageDomainPoolParameters.StoragePoolId, StorageDomainStatus.Locked);
                        DbFacade.Instance.AddStoragePoolIsoMap(spim);

                        if (ConnectStorage())
                        {
                            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                        VDSCommandType.AttachStorageDomain,
                                        new AttachStorageDomainVDSCommandParameters(StorageDomainPoolParameters.StoragePoolId, StorageDomainPoolParameters.StorageDomainId));

                            // Disconnects right after the attach call, whatever its result.
                            DisconnectStorage();

                            // The map becomes InActive even when the attach call failed; only
                            // Succeeded reflects the host result.
                            spim.status = StorageDomainStatus.InActive;
                            DbFacade.Instance.UpdateStoragePoolIsoMap(spim);
                            // For a Master domain, the pool status is recalculated from its
                            // domains' statuses after the map update.
                            if (StorageDomain.storage_domain_type == StorageDomainType.Master)
                            {
                                CalcStoragePoolStatusByDomainsStatus();
                            }

                            Succeeded = retVal.Succeeded;
                        }
                    }
                }
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_ATTACH_STORAGE_DOMAIN_TO_POOL_FAILED;
                }
                return AuditLogType.USER_ATTACH_STORAGE_TO_POOL;
            }
        }

        protected override bool CanDoAction()
        {
            // The base result is discarded; the checks below decide, and the not-in-pool message
            // is added before any of them runs.
            base.CanDoAction();
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST_IN_POOL.ToString());
            bool returnValue = CheckStoragePool() 
                                && CheckStorageDomain() 
                                && CheckStorageDomainType() 
                                && CheckStorageDomainSharedStatusNotLocked()
                                && InitializeVds();

            // When CheckStorageDomainNotInPool fails, only ISO or ImportExport domains can still
            // pass, and only if IsDomainOkForAttachToPool allows them; every other type is
            // refused.
            if (returnValue && !CheckStorageDomainNotInPool())
            {
                if (StorageDomain.storage_domain_type == StorageDomainType.ISO
                    || StorageDomain.storage_domain_type == StorageDomainType.ImportExport)
                {
                    // in iso and export domain, check against DB which storage pool usethe domain
                    // this is because during the creation of storage pool, attach is called on the
                    // master domain
                    if (!IsDomainOkForAttachToPool(StorageDomain, StoragePool, ReturnValue.CanDoActionMessages))
                    {
                        returnValue = false;
                        // Removes one occurrence, if present, of the import/export already-exists
                        // message from the list.
                        ReturnValue.CanDoActionMessages.Remove(VdcBllMessages.ACTION_TYPE_FAILED_IMPORT_EXPORT_DOMAIN_ALREADY_EXISTS_IN_POOL.ToString());
                    }
                }
                else
                {
                    returnValue = false;
                }
            }

            // ImportExport attach also requires the ShowEmailOption value to be true for the
            // pool's compatibility version.
            if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.ImportExport
                    && !VdcUtils.Config.GetValue<bool>(ConfigValues.ShowEmailOption, StoragePool.compatibility_version.ToString()))
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_SUPPORTED_IN_THIS_VERSION.ToString());
            }

            // An uninitialized pool accepts only a Data domain, since executing the attach creates
            // the pool with it.
            if (returnValue && StoragePool.status == StoragePoolStatus.Uninitialized && StorageDomain.storage_domain_type != StorageDomainType.Data)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_INVALID_POOL.ToString());
            }

            if (returnValue && StoragePool.status != StoragePoolStatus.Uninitialized)
            {
                // For a pool that is already initialized, CheckMasterDomainIsUp decides the
                // result.
                returnValue = CheckMasterDomainIsUp();
            }

            // Data domains must match the pool's storage type; ISO and ImportExport domains are
            // exempt.
            if (returnValue && StorageDomain.storage_domain_type != StorageDomainType.ISO
                    && StorageDomain.storage_domain_type != StorageDomainType.ImportExport
                    && StoragePool.storage_pool_type != StorageDomain.storage_type)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_SUPPORTED_STORAGE_DATA_CENTER_COMBINATION.ToString());
            }
            return returnValue;
        }

        internal static bool IsDomainOkForAttachToPool(storage_domains domain, storage_pool storagePool)
        {
            // Same check, with no messages collected.
            return IsDomainOkForAttachToPool(domain, storagePool, null);
        }

        /// <summary>
        /// An unattached domain passes. An attached domain passes when SANWipeAfterDelete is true
        /// for this pool's version, unless it is in exactly one pool whose version has that value
        /// false; otherwise it fails. Example: target version true and one current pool with false
        /// gives the config-not-matched message, while two current pools pass. A null messages list
        /// records nothing.
        /// </summary>
        internal static bool IsDomainOkForAttachToPool(storage_domains domain, storage_pool storagePool, List<string> messages)
        {
            bool returnValue = true;

            if ((domain.storage_domain_shared_status != StorageDomainSharedStatus.Unattached)
                &&
                (VdcUtils.Config.GetValue<bool>(ConfigValues.SANWipeAfterDelete, storagePool.compatibility_version.ToString())))
            {
                List<storage_pool> spimds = DbFacade.Instance.GetStoragePoolsByStorageDomainId(domain.id);
                if (spimds.Count == 1 && !VdcUtils.Config.GetValue<bool>(ConfigValues.SANWipeAfterDelete, spimds[0].compatibility_version.ToString()))
                {
                    returnValue = false;
                    if (messages != null)
                    {
                        messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_IMPORT_EXPORT_DOMAIN_CONFIG_NOT_MATCHED.ToString());
                    }
                }
            }
            else if (domain.storage_domain_shared_status != StorageDomainSharedStatus.Unattached)
            {
                returnValue = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_ALREADY_USED_IN_POOL.ToString());
                }
            }
            return returnValue;
        }
    }
}
