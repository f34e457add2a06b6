/*
 * Creates a new, empty storage pool record. CanDoAction checks the inherited rules, name
 * uniqueness, name length and the compatibility version. ExecuteCommand then gives the pool a
 * fresh id and Uninitialized status, stores it, returns the id and adds one network row per
 * default network name. The pool object comes from the parameters, so the id assigned during the
 * insert is the one returned and attached to the networks.
 */
using System;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class AddEmptyStoragePoolCommand : StoragePoolManagementCommandBase
    {
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal AddEmptyStoragePoolCommand(StoragePoolManagementParameter parameters)
            : base(parameters)
        {
        }

        protected virtual void AddStoragePoolToDb()
        {
            // Any id the caller supplied is replaced, so every call inserts a new pool.
            StoragePool.id = Guid.NewGuid();
            StoragePool.status = StoragePoolStatus.Uninitialized;

            DbFacade.Instance.AddStoragePool(StoragePool);
        }

        protected override void ExecuteCommand()
        {
            // Must run before AddDefaultNetworks, because each network row takes StoragePool.id,
            // which is only assigned here.
            AddStoragePoolToDb();
            ReturnValue.ActionReturnValue = StoragePool.id;
            AddDefaultNetworks();
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.SYSTEM_ADD_STORAGE_POOL
                                    : AuditLogType.SYSTEM_ADD_STORAGE_POOL_FAILED;
            }
        }

        private void AddDefaultNetworks()
        {
            foreach (string networkName in AddVdsGroupCommand.DefaultNetworks)
            {
                network knetwork = new network();
                knetwork.name = networkName;
                knetwork.storage_pool_id = StoragePool.id;
                DbFacade.Instance.addNetwork(knetwork);
            }
        }

        protected override bool CanDoAction()
        {
            // Added before any check, so it accompanies whatever failure message follows.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__STORAGE__POOL.ToString());
			bool retVal = base.CanDoAction();
            // When the base check fails, this branch is skipped but the name-length and version
            // checks below still run and may add their own messages. A duplicate name skips those
            // checks.
            if (retVal && DbFacade.Instance.GetStoragePoolByName(StoragePool.name) != null)
            {
				retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_ALREADY_EXIST.ToString());
            }
            else if (!CheckStoragePoolNameLengthValid())
            {
				retVal = false;
            }
            else if (!AddVdsGroupCommand.CheckVersionSupported(StoragePool.compatibility_version, ReturnValue.CanDoActionMessages))
            {
						retVal = false;
            }
			
            return retVal;
        }
    }
}
