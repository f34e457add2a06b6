/*
 * Fetches statistics for a single VM, identified by VmId, and returns a pair of its dynamic data
 * and its statistics.
 */
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdsBroker
{
    /// <summary>
    /// Get the stats for a specific VM
    /// </summary>
    internal class GetVmStatsVDSCommand : VmStatsVdsBrokerCommand
    {
        public GetVmStatsVDSCommand(VdcCommon.VDSCommands.VdsAndVmIDVDSParametersBase parameters)
            : base(parameters) { }

        private VdcCommon.VDSCommands.VdsAndVmIDVDSParametersBase vdsParameters
        {
            get
            {
                return Parameters as VdsAndVmIDVDSParametersBase;
            }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmListReturn = Broker.getVmStats(vdsParameters.VmId.ToString());
            //Invoke return value
            ProceedProxyReturnValue();
            // Only the first entry of the info list is used, and both halves of the pair are built
            // from it; an empty list makes the index throw IndexOutOfRangeException.
            ReturnValue = new KeyValuePair<VmDynamic, VmStatistics>(VdsBrokerObjectsBuilder.buildVMDynamicData(mVmListReturn.mInfoList[0]), VdsBrokerObjectsBuilder.buildVMStatisticsData(mVmListReturn.mInfoList[0]));
        }
    }
}
