/*
 * Asks the host to remove the volume group named by VGID in the parameters. The returned status
 * goes to the inherited ProceedProxyReturnValue, and nothing else is returned.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class RemoveVGVDSCommand : VdsBrokerCommand
    {
        internal RemoveVGVDSCommand(RemoveVGVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private RemoveVGVDSCommandParameters RemoveParameters
        {
            get { return Parameters as RemoveVGVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {            
                status = Broker.removeVG(RemoveParameters.VGID);
                ProceedProxyReturnValue();
        }
    }
}
