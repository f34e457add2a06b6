/*
 * Returns the database's storage pools linked to the storage domain id in the parameters, with no
 * VDS call or filtering.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetStoragePoolsByStorageDomainIdQuery : QueriesCommandBase
    {
        internal GetStoragePoolsByStorageDomainIdQuery(StorageDomainQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetStoragePoolsByStorageDomainId(((StorageDomainQueryParametersBase)Parameters).StorageDomainId);
        }
    }
}
