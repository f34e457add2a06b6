using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the storage domain information, this query mainly filter the storage pool Id
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageDomainByIdAndStoragePoolIdQuery : QueriesCommandBase
    {
        internal GetStorageDomainByIdAndStoragePoolIdQuery(StorageDomainAndPoolQueryParameters parameters)
            : base(parameters)
        {
        }

        private StorageDomainAndPoolQueryParameters getParameters
        {
            get { return (StorageDomainAndPoolQueryParameters)Parameters; }
        }

        /// <summary>
        /// This method is used to execute the query with the requested information from Db service, 
        /// filtered by the storage pool id
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Matches on both ids, so a domain that is not in the given pool yields no result.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(getParameters.StorageDomainId, getParameters.StoragePoolId);
        }
    }
}
