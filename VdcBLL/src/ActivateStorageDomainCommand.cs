/*
 * Activates an inactive or uninitialized storage domain in its pool. CanDoAction checks the lock,
 * the pool state and the domain state first. ExecuteCommand then locks the domain, connects every
 * host to the pool and asks the hosts to activate the domain. On success it refreshes the hosts
 * and marks the domain Active; on failure it restores the earlier status. The audit type follows
 * Succeeded.
 */
using System;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;

namespace VdcBLL
{
    [LockIdName("StorageDomainId")]
    internal class ActivateStorageDomainCommand : StorageDomainCommandBase
    {
        internal ActivateStorageDomainCommand(StorageDomainPoolParametersBase parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            base.CanDoAction();
            bool locked = IsObjecteLocked();
            if (locked)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_LOCKED.ToString());
            }

            // The checks short-circuit from left to right, so a later check runs only if the
            // earlier ones pass, and each failing check adds its own message. A master domain
            // skips CheckMasterDomainIsUp; any other domain type needs the pool's master domain to
            // be up.
            bool returnValue = !locked && CheckStoragePool() && CheckStoragePoolStatusNotEqual(StoragePoolStatus.Uninitialized)
                                && CheckStorageDomain() && (CheckStorageDomainStatus(StorageDomainStatus.InActive) || CheckStorageDomainStatus(StorageDomainStatus.Uninitialized))
                                && (StorageDomain.storage_domain_type == StorageDomainType.Master ||  CheckMasterDomainIsUp());

            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            // The status is captured before locking so that the failure branch can put it back;
            // .Value throws if the status is null.
            StorageDomainStatus storageDomainStatus = StorageDomain.status.Value;
            SetStorageDomainStatus(StorageDomainStatus.Locked);
            VdcUtils.QLogger.Instance.DebugFormat("ActivateStorage Domain. Before Connect all hosts to pool. Time:{0}", System.DateTime.Now);
            ConnectAllHostsToPool();
            VdcUtils.QLogger.Instance.DebugFormat("ActivateStorage Domain. After Connect all hosts to pool. Time:{0}", System.DateTime.Now);

            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.ActivateStorageDomain,
                new ActivateStorageDomainVDSCommandParameters(StoragePool.id, StorageDomain.id)).Succeeded;

            VdcUtils.QLogger.Instance.DebugFormat("ActivateStorage Domain. After Activate storage domain in vds. Time:{0}", System.DateTime.Now);

            if (Succeeded)
            {
                RefreshAllVdssInPool(false);
                VdcUtils.QLogger.Instance.DebugFormat("ActivateStorage Domain. After Refresh all pools . Time:{0}", System.DateTime.Now);
                SetStorageDomainStatus(StorageDomainStatus.Active);
                // Only the activation of a master domain makes the pool status be recomputed from
                // the status of its domains.
                if (StorageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    CalcStoragePoolStatusByDomainsStatus();
                }
                VdcUtils.QLogger.Instance.DebugFormat("ActivateStorage Domain. After change storage pool status in vds. Time:{0}", System.DateTime.Now);
            }
            else
            {
                // Puts back the status captured before the domain was locked.
                SetStorageDomainStatus(storageDomainStatus);
            }
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ACTIVATED_STORAGE_DOMAIN : AuditLogType.USER_ACTIVATE_STORAGE_DOMAIN_FAILED;
            }
        }
    }
}
