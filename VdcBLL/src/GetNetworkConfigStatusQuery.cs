/*
 * Looks up the VDS groups of the storage pool whose id is in the parameters, through DbFacade.
 * Whatever that call returns goes straight into the query result, and only StoragePoolId is read
 * from the parameters.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// Gets the VDS groups of the specific StoragePool ID.
    /// </summary>
    internal class GetNetworkConfigStatusQuery : QueriesCommandBase
    {
        internal GetNetworkConfigStatusQuery(GetNetworkConfigStatusByVdsIdParameters parameters)
            : base(parameters)
        {
        }

        #region AbstractQueriesCommand Members

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVDSGroupsByStoragePoolId(((StoragePoolQueryParametersBase)Parameters).StoragePoolId);
        }

        #endregion
    }
}
