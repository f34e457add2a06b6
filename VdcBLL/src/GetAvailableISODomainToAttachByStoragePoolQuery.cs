/*
 * Returns the ISO storage domains that AttachStorageDomainToPoolCommand.IsDomainOkForAttachToPool
 * accepts for the given storage pool; if the pool id matches no pool, the return value is not set.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetAvailableISODomainToAttachByStoragePoolQuery : QueriesCommandBase
    {
        internal GetAvailableISODomainToAttachByStoragePoolQuery(StoragePoolQueryParametersBase parameters)
            : base(parameters)
        {
        }

        private StoragePoolQueryParametersBase GetParameters
        {
            get { return (StoragePoolQueryParametersBase)Parameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(GetParameters.StoragePoolId);
            if (storagePool != null)
            {
                List<storage_domains> list = DbFacade.Instance.GetAllFromStorageDomains();
                // Keyed by domain id, so a domain listed twice appears once, with the later entry
                // winning; e.g. two rows with the same id yield one result.
                Dictionary<Guid, storage_domains> retList = new Dictionary<Guid, storage_domains>();
                foreach (storage_domains domain in list)
                {
                    if (domain.storage_domain_type == StorageDomainType.ISO &&
                        AttachStorageDomainToPoolCommand.IsDomainOkForAttachToPool(domain, storagePool))
                    {
                        retList[domain.id] = domain;
                    }
                }

                QueryReturnValue.ReturnValue = new List<storage_domains>(retList.Values);
            }
        }
    }
}
