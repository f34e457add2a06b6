using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// This class used to request the storage information to Db service
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStoragePoolByIdQuery : QueriesCommandBase
    {
        internal GetStoragePoolByIdQuery(StoragePoolQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// This method executed to get the storage information with the storage id by using a 
        /// Db service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // The as-cast yields null for a wrong parameter type, which then throws
            // NullReferenceException.
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetStoragePoolById((Parameters as StoragePoolQueryParametersBase).StoragePoolId);
        }
    }
}
