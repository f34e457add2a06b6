/*
 * Removes a storage domain even when its hosts cannot take part. If the domain is in a pool, a
 * master domain first has its role rebuilt on another domain in a separate transaction, and the
 * domain is then force-detached; any exception in these steps is logged and swallowed. The domain
 * is then dropped from the storage helper and the database. For a pool member, an ISO path reset
 * or a recalculation of the pool status follows.
 */
using System;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Transactions;

namespace VdcBLL
{
    internal class ForceRemoveStorageDomainCommand : StorageDomainCommandBase
    {
        internal ForceRemoveStorageDomainCommand(StorageDomainParametersBase parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }
        protected override void ExecuteCommand()
        {
            if (StoragePool != null)
            {
                try
                {
                    if (StorageDomain.storage_domain_type == StorageDomainType.Master)
                    {
                        // RequiresNew runs the reconstruction in its own transaction, independent
                        // of any surrounding one.
                        Backend.Instance.RunAction(
                            VdcActionType.ReconstructMasterDomain,
                            new ReconstructMasterParameters(StoragePool.id, StorageDomain.id, true) { TransactionScopeOption = TransactionScopeOption.RequiresNew }
                        );
                    }
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.DetachStorageDomain,
                        new DetachStorageDomainVDSCommandParameters(StoragePool.id, StorageDomain.id, Guid.Empty, -1) { Force = true }
                    );
                }
                catch (Exception e)
                {
                    // Failures are only logged, so removal from the database still happens.
                    VdcUtils.QLogger.Instance.ErrorFormat("Could not force detach storage domain {0}. error: {1}", StorageDomain.storage_name, e.ToString());
                }
            }
            // We don't check if VDS exists

            // Remove the domain
            StorageHelperDirector.Instance[StorageDomain.storage_type].StorageDomainRemoved(StorageDomain.StorageStaticData);
            DbFacade.Instance.ForceRemoveStorageDomain(StorageDomain.id);
            if (StoragePool != null)
            {
                // Removing an ISO domain that belongs to a pool clears the pool's ISO path.
                if (StorageDomain.storage_domain_type == StorageDomainType.ISO)
                {
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.ResetISOPath,
                        new IrsBaseVDSCommandParameters(StoragePool.id)
                    );
                }
                // Removing the master makes the pool status be recomputed from its remaining
                // domains.
                if (StorageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    CalcStoragePoolStatusByDomainsStatus();
                }
            }

            // Succeeded is set whether or not the detach worked.
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_FORCE_REMOVE_STORAGE_DOMAIN : AuditLogType.USER_FORCE_REMOVE_STORAGE_DOMAIN_FAILED;
            }
        }

        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANNOT_FORCE_REMOVE_STORAGE_DOMAIN_THAT_ACTIVE.ToString());
            // A domain passes if it is not attached to any pool or if it is not Active;
            // base.CanDoAction is evaluated first.
            bool returnValue = base.CanDoAction() && CheckStorageDomain()
                && (StorageDomain.storage_domain_shared_status == StorageDomainSharedStatus.Unattached
                || CheckStorageDomainStatusNotEqual(StorageDomainStatus.Active));

            // A master domain in a pool can be removed only if GetNewMaster finds a domain that
            // can take over.
            if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.Master && StoragePool != null && GetNewMaster() == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_NOT_FORCE_REMOVE_STORAGE_DOMAIN.ToString());
            }

            return returnValue;

        }
    }
}
