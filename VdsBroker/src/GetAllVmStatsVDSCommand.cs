/*
 * Fetches statistics for every VM on the host in one broker call and returns them as a dictionary
 * keyed by VM id. Each entry pairs the VM's dynamic data with its statistics, both built from the
 * same reply entry.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker
{
    /// <summary>
    /// Get the stats for all VMs
    /// </summary>
    internal class GetAllVmStatsVDSCommand : VmStatsVdsBrokerCommand
    {
        public GetAllVmStatsVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters) { }
        protected override void ExecuteVdsBrokerCommand()
        {
            mVmListReturn = Broker.getAllVmStats();
            //Invoke return value
            ProceedProxyReturnValue();
            Dictionary<Guid, KeyValuePair<VmDynamic, VmStatistics>> vdms = new Dictionary<Guid, KeyValuePair<VmDynamic, VmStatistics>>();

            // An empty info list yields an empty dictionary; two entries with the same vm_guid
            // make Dictionary.Add throw ArgumentException.
            for (int loop = 0; loop < mVmListReturn.mInfoList.GetLength(0); loop++)
            {
                VmDynamic dynamic = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmListReturn.mInfoList[loop]);
                VmStatistics statistics = VdsBrokerObjectsBuilder.buildVMStatisticsData(mVmListReturn.mInfoList[loop]);
                vdms.Add(dynamic.vm_guid, new KeyValuePair<VmDynamic, VmStatistics>(dynamic, statistics));
            }
            ReturnValue = vdms;
        }

        /// <summary>
        /// Returns false for the base class's IsPrintReturnValue check, as the other bulk queries
        /// here do.
        /// </summary>
        protected override bool IsPrintReturnValue
        {
            get
            {
                return false;
            }
        }
    }
}
