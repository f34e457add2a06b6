using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the discovery sendtargets information by using a VDS service
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class DiscoverSendTargetsQuery : QueriesCommandBase
    {
        internal DiscoverSendTargetsQuery(DiscoverSendTargetsQueryParameters parameters) : base(parameters)
        {
        }

        private DiscoverSendTargetsQueryParameters ParametersData
        {
            get
            {
                return Parameters as DiscoverSendTargetsQueryParameters;
            }
        }

        /// <summary>
        /// This method used to execute the query command by using a VDS service
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Returns the host's raw discovery result, uncast and unfiltered.
            QueryReturnValue.ReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DiscoverSendTargets,
                    new DiscoverSendTargetsVDSCommandParameters(ParametersData.VdsId, ParametersData.Connection)).ReturnValue;
        }
    }
}
