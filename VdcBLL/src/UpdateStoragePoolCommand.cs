using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Renames, retypes or raises the version of a pool after checking that the change is allowed.
    /// </summary>
    internal class UpdateStoragePoolCommand : StoragePoolManagementCommandBase
    {
        private storage_pool _oldStoragePool;
        internal UpdateStoragePoolCommand(StoragePoolManagementParameter parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.UpdateStoragePool(StoragePool);

            // if the storage pool is up - update the name on the irs
            if (StoragePool.status == StoragePoolStatus.Up && _oldStoragePool.name != StoragePool.name)
            {
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetStoragePoolDescription,
                                                               new SetStoragePoolDescriptionVDSCommandParameters(StoragePool.id, StoragePool.name));
            }

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.SYSTEM_UPDATE_STORAGE_POOL
                                    : AuditLogType.SYSTEM_UPDATE_STORAGE_POOL_FAILED;
            }
        }

        protected override bool CanDoAction()
        {
            // _oldStoragePool is read even when the earlier checks fail, and ExecuteCommand
            // depends on it being set.
            bool retVal = base.CanDoAction() && CheckStoragePool();

            // if the stored pool changed check that the new one not already exist
            _oldStoragePool = DbFacade.Instance.GetStoragePoolById(StoragePool.id);
            // A name conflict matters only when the name actually changes, because otherwise the
            // pool would match itself.
            if (retVal && _oldStoragePool.name != StoragePool.name && DbFacade.Instance.GetStoragePoolByName(StoragePool.name) != null)
            {
				retVal = false;
				ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_ALREADY_EXIST.ToString());
            }

            // Check that storge pool type is not changed after one or more storage domains were added we don't allow
            // to change the storage type, instead of informing the user where is the inner storage domain (which can be
            // a lot of them) we tell him the reason for can't do and the user will need to determine it.
            if (retVal && _oldStoragePool.storage_pool_type != StoragePool.storage_pool_type)
            {
                if (DbFacade.Instance.GetStorageDomainsByStoragePool(StoragePool.id).Count > 0)
                {
					retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANT_UPDATE_POOL_WITH_EXISTING_STORAGES.ToString());
                }
            }

            retVal = retVal && CheckStoragePoolNameLengthValid();

            // check compatibility version
            if (retVal && _oldStoragePool.compatibility_version != StoragePool.compatibility_version)
            {
                if (!AddVdsGroupCommand.CheckVersionSupported(StoragePool.compatibility_version, ReturnValue.CanDoActionMessages))
                {
							retVal = false;					
                }
                else if (StoragePool.compatibility_version < _oldStoragePool.compatibility_version)
                {
					retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_COMPATIBILITY_VERSION_CANT_BE_LOWERED.ToString());
                }
                else
                {
                    List<VDSGroup> clusters = DbFacade.Instance.GetVDSGroupsByStoragePoolId(StoragePool.id);
                    foreach (VDSGroup cluster in clusters)
                    {
                        // The pool version must not exceed the version of any of its clusters, and
                        // the first cluster below it is enough to reject.
                        if (StoragePool.compatibility_version > cluster.compatibility_version)
                        {
							retVal = false;
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CLUSTERS_DONT_SUPPORT_COMPATIBILITY_VERSION.ToString());
                            break;
                        }
                    }
                }
            }
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
            return retVal;
        }
    }
}
