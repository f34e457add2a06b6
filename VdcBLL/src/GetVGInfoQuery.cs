using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to get the vg information based on the key provided
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetVGInfoQuery : QueriesCommandBase
    {
        internal GetVGInfoQuery(VGQueryParametersBase parameters) : base(parameters)
        {
        }

        private VGQueryParametersBase ParametersData
        {
            get
            {
                return Parameters as VGQueryParametersBase;
            }
        }

        /// <summary>
        /// This method is used to execute the query command with the VDS service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Passes through the host's LUN list for the volume group; a return value that is not
            // a List<LUNs> throws on the cast.
            QueryReturnValue.ReturnValue = (List<LUNs>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetVGInfo,
                                                                new GetVGInfoVDSCommandParameters(ParametersData.VdsId, ParametersData.VGId)).ReturnValue;
        }
    }
}
