/*
 * Storage helper for FCP. Its connect and disconnect overrides return true without contacting any
 * host. It inherits the base's empty connection list and its always-true validation. Removing a
 * domain deletes the LUN rows of its volume group.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// FCP Storage based actual concrete implementation of the IStorageHelper interface
    /// </summary>
    class FCPStorageHelper : StorageHelperBase
    {
        public override bool ConnectStorageToDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return true;
        }

        public override bool DisconnectStorageFromDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return true;
        }

        protected override bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type)
        {
            return true;
        }

        public override bool ConnectStorageToDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return true;
        }

        public override bool DisconnectStorageFromDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return true;
        }

        /// <summary>
        /// Removes the storage domain
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        /// <returns>True if succeeded</returns>
        public override bool StorageDomainRemoved(storage_domain_static storageDomain)
        {
            // The domain's storage field serves as the volume group id for the LUN lookup. Only
            // LUN rows are deleted; no connection rows are removed.
            List<LUNs> luns = DbFacade.Instance.GetLunsByVGId(storageDomain.storage);
            if (luns.Count > 0)
            {
                foreach (LUNs lun in luns)
                {
                    DbFacade.Instance.RemoveLun(lun.LUN_id);
                }
            }
            return true;
        }
    }
}
