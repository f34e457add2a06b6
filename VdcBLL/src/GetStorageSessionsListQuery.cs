using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to handle the storage session query information request
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetStorageSessionsListQuery : QueriesCommandBase
    {
        internal GetStorageSessionsListQuery(VdsIdParametersBase parameters) : base(parameters)
        {
        }

        private VdsIdParametersBase ParametersData
        {
            get
            {
                return Parameters as VdsIdParametersBase;
            }
        }


        /// <summary>
        /// This method is used to execute the query with the VDS service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Returns the host's session list as is; the type depends on the VDS command.
            QueryReturnValue.ReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetStorageSessionsList,
                    new VdsIdVDSCommandParametersBase(ParametersData.VdsId)).ReturnValue;
        }
    }
}
