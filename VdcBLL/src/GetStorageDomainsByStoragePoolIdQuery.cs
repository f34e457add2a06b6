using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the storage domains information using a Db service
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageDomainsByStoragePoolIdQuery : QueriesCommandBase
    {
        internal GetStorageDomainsByStoragePoolIdQuery(StoragePoolQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// This method is used to get the storage domains information from Db service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Returns the domains of the given pool, straight from the database.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetStorageDomainsByStoragePoolId((Parameters as StoragePoolQueryParametersBase).StoragePoolId);
        }
    }
}
