using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to handle the request of storageserver connection information
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageServerConnectionsQuery : QueriesCommandBase
    {
        internal GetStorageServerConnectionsQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// This method is used to get the requested information from the Db service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Returns every storage server connection, unfiltered.
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetStorageServerConnections();
        }
    }
}
