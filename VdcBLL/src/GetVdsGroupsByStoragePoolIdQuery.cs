/*
 * Returns the VDS groups of the storage pool whose id is in the parameters, read through DbFacade.
 * The list goes into the query result as is, and Succeeded is not set here.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// Gets the VDS groups of the specific StoragePool ID.
    /// </summary>
    internal class GetVdsGroupsByStoragePoolIdQuery : QueriesCommandBase
    {
        internal GetVdsGroupsByStoragePoolIdQuery(StoragePoolQueryParametersBase parameters) : base(parameters) { }

        #region AbstractQueriesCommand Members

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVDSGroupsByStoragePoolId(((StoragePoolQueryParametersBase)Parameters).StoragePoolId);
        }

        #endregion
    }
}
