/*
 * Fetches host statistics and applies them to the VDS object taken from the parameters, which
 * replaces the one the base constructor loaded.
 */
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Get vds statistics
    /// </summary>
    internal class GetStatsVDSCommand : InfoVdsBrokerCommand
    {
        protected override bool IsPrintReturnValue
        {
            get
            {
                return false;
            }
        }
        internal GetStatsVDSCommand(VdsIdAndVdsVDSCommandParametersBase parameters)
            : base(parameters)
        {
            Vds = parameters.Vds;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            infoReturn =Broker.getVdsStats();
            //Invoke return value
            ProceedProxyReturnValue();
            // When the host object has no interfaces yet, the stored interfaces are loaded and
            // appended before the statistics update; a host that already has some is left as is.
            if (Vds.Interfaces.Count == 0)
            {
                 List<Interface> interfaceList = DbFacade.Instance.getInterfacesByVdsId(Vds.vds_id);
                 foreach (Interface adapter in interfaceList)
                 {
                     Vds.Interfaces.Add(adapter);
                 }
            }
            VdsBrokerObjectsBuilder.updateVDSStatisticsData(Vds, infoReturn.mInfo);
        }
    }
}
