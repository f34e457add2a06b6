using System;
using VdcDAL.DbBroker;
using VdcDAL.Business_Entities;
using VdcDAL;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Command that recover the Storgae Pool by these steps:
    /// 1) DB - attach the new master Storage Domain to the Storage Pool + validate that this is a new master
    /// 2) DB - set status NOT OPERATIONAL to Storage Pool
    /// 3) VDS - connect the new master to the host
    /// 4) call ReconstructMasterDomainCommand
    /// </summary>
    internal class RecoveryStoragePoolCommand : ReconstructMasterDomainCommand
    {
        internal RecoveryStoragePoolCommand(RecoveryStoragePoolParameters parameters)
            : base(parameters)
        {
            // Set here, after the base constructor has run, so it is ready before CanDoAction and
            // ExecuteCommand read it.
            _newMasterStorageDomainId = RecoveryStoragePoolParametersData.NewMasterDomainId;
        }

        private RecoveryStoragePoolParameters RecoveryStoragePoolParametersData
        {
            get { return (RecoveryStoragePoolParameters)Parameters; }
        }

        public override Guid? StorageDomainId
        {
            get
            {
                // Each read overwrites the base value with the master id from the DB, so this
                // reports the pool's current master rather than the domain given in the
                // parameters.
                base.StorageDomainId = MasterDomainIdFromDb;
                return base.StorageDomainId;
            }
        }

        /// <summary>
        /// Validate that this is a new master.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool retVal = base.CanDoAction()
                        && CheckStoragePool();

            // Done after the base check, which has already added both messages; the removal
            // matches by exact string.
            ReturnValue.CanDoActionMessages.Remove(VdcBllMessages.ACTION_TYPE_FAILED_SD_CANNOT_BE_REMOVED.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_SD_ATTACHED_TO_POOL.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_IN_POOL.ToString());

            //validate that there is no master domain in recovery
            if (retVal)
            {
                // A locked master or an existing new master both mean a recovery is already under
                // way.
                if (StorageDomain != null && StorageDomain.status == StorageDomainStatus.Locked)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_IS_IN_RECOVERY.ToString());
                    retVal = false;
                }
                else
                    if (GetNewMaster() != null)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_IS_IN_RECOVERY.ToString());
                        retVal = false;
                    }
                    else
                    {
                        //validate that the new master storafe domain is not attached and is the right type
                        storage_domains newMasterStorageDomain = DbFacade.Instance.GetStorageDomainsByIdWithoutStoragePool(_newMasterStorageDomainId);
                        // The new master must be unattached and of the pool's storage type; the
                        // checks run in this order, so only the first mismatch is reported.
                        if (newMasterStorageDomain.storage_domain_shared_status != StorageDomainSharedStatus.Unattached)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_SHARED_TYPE_UNATTACHED.ToString());
                            retVal = false;
                        }
                        else if (newMasterStorageDomain.storage_type != StoragePool.storage_pool_type)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_TYPE_NOT_MATCH.ToString());
                            retVal = false;
                        }
                    }
            }
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            //attach the new master domain to the pool
            var storagePoolIsoMap = new storage_pool_iso_map(RecoveryStoragePoolParametersData.NewMasterDomainId,
                                                             RecoveryStoragePoolParametersData.StoragePoolId,
                                                             StorageDomainStatus.Locked);
            // Added as Locked before the base runs, so it is among the domains read and sent to
            // reconstruction.
            DbFacade.Instance.AddStoragePoolIsoMap(storagePoolIsoMap);

            StoragePool.status = StoragePoolStatus.NotOperational;
            //Connect new master to host
            StorageHelperDirector.Instance[StorageDomain.storage_type].ConnectStorageToDomainByVdsId(NewMaster, Vds.vds_id);
            // Runs last, after the new master is attached and connected to the chosen host.
            base.ExecuteCommand();
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return base.AuditLogTypeValue;
            }
        }

    }
}
