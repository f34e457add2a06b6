/*
 * Sends a command string to a VM over the hyper channel through the broker, using the VM id and
 * command captured at construction, and then processes the returned status.
 */
using System;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    /**
     Sends command to Desktop through VM received data channel.
     */
    internal class RunVmHyperChannelCommandVDSCommand : VdsBrokerCommand
    {
        private Guid _vmId;
        private string _hcCommand;

        internal RunVmHyperChannelCommandVDSCommand(RunVmHyperChannelCommandVDSCommandParameters parameters)
            : base(parameters)
        {
            // Both values are copied from the parameters when the command is built, so later
            // changes to the parameters do not affect this command.
            _vmId = parameters.VmId;
            _hcCommand = parameters.HcCommand;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.sendHcCmdToDesktop(_vmId.ToString(), _hcCommand);
            ProceedProxyReturnValue();
        }
    }
}
