/*
 * Stops a VM on its host in one of two ways: when Gracefully is set it asks the host to shut the
 * guest down, passing the wait time in seconds as a string and the configured shutdown message,
 * otherwise it destroys the VM at once. Either way the reply goes to status.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class DestroyVDSCommand : VdsBrokerCommand
    {
        public DestroyVDSCommand(DestroyVmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private VdcCommon.VDSCommands.DestroyVmVDSCommandParameters destroyParameters
        {
            get
            {
                return Parameters as DestroyVmVDSCommandParameters;
            }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            if (destroyParameters.Gracefully)
            {
                status = Broker.shutdown(destroyParameters.VmId.ToString(), destroyParameters.SecondsToWait.ToString(), Config.GetValue<string>(ConfigValues.VmGracefulShutdownMessage));//<xmlrpc input
            }
            else
            {
                status = Broker.destroy(destroyParameters.VmId.ToString());
            }
            //Invoke return value
            ProceedProxyReturnValue();
        }
    }
}
