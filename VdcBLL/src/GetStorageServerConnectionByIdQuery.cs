using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the storageserver connection information with the help of DB service
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageServerConnectionByIdQuery : QueriesCommandBase
    {
        internal GetStorageServerConnectionByIdQuery(StorageServerConnectionQueryParametersBase parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// This method is used to get the information from Db service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // The as-cast yields null for a wrong parameter type, which then throws
            // NullReferenceException.
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetStorageServerConnectionById((Parameters as StorageServerConnectionQueryParametersBase).ServerConnectionId);
        }
    }
}
