using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class used to handle the request for the storage domain information with given id
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageDomainByIdQuery : QueriesCommandBase
    {
        internal GetStorageDomainByIdQuery(StorageDomainQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// This method is used to execute the query to get the requested storage domain information with a DB service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Looks the domain up by id alone, without any storage pool context.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetStorageDomainsByIdWithoutStoragePool(((StorageDomainQueryParametersBase)Parameters).StorageDomainId);
        }
    }
}
