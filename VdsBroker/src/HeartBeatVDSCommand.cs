using VdcCommon.VDSCommands;
using VdcUtils;
using VdcDAL.DbBroker;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// VDS heart beat  - during regular intervals updates vds that it is alive.
    /// </summary>
    internal class HeartBeatVDSCommand : VdsBrokerCommand
    {
        public HeartBeatVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters){}

        protected override void ExecuteVdsBrokerCommand()
        {
            // The reply has only a status; it counts as success only if the status check passes.
            status=Broker.heartBeat();
            ProceedProxyReturnValue();
        }
    }
}
