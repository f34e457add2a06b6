using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the storage domains request based on the listed domains information
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageDomainListByIdQuery : QueriesCommandBase
    {
        internal GetStorageDomainListByIdQuery(StorageDomainQueryParametersBase parameters)
            : base(parameters)
        {
        }


        /// <summary>
        /// This method is used to execute the query on the Db service to get the storage domain information
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Remove the unattached storage domains from the list.
            List<storage_domains> allDomains = DbFacade.Instance.GetStorageDomainsListByStorageDomainId(((StorageDomainQueryParametersBase)Parameters).StorageDomainId);
            // Iterates over a copy so that removing from allDomains does not break the
            // enumeration.
            List<storage_domains> currentDomains = new List<storage_domains>(allDomains);

            // Only domains attached to a pool are returned. Removal works by list equality, so
            // among equal entries the first one found is removed.
            foreach (storage_domains dom in currentDomains)
                if (dom.storage_domain_shared_status == StorageDomainSharedStatus.Unattached)
                    allDomains.Remove(dom);

            QueryReturnValue.ReturnValue = allDomains;
        }
    }
}
