/*
 * Asks the host, through the broker, to save its current network configuration as the safe one,
 * and then processes the returned status.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class SetSafeNetworkConfigVDSCommand : VdsBrokerCommand
    {
        internal SetSafeNetworkConfigVDSCommand(VdsIdVDSCommandParametersBase param)
            : base(param)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.setSafeNetworkConfig();
            ProceedProxyReturnValue();
        }
    }
}
