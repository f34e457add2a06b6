/*
 * Sends a raw monitor command to a VM through the broker, using the VM id and command text
 * captured at construction, and then processes the returned status.
 */
using System;

using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    /**
     * Vm Monitor Command 
    */
    internal class VmMonitorCommandVDSCommand : VdsBrokerCommand
    {
        private Guid mVmId;
        private string mMonitorCommand;

        internal VmMonitorCommandVDSCommand(VmMonitorCommandVDSCommandParameters parameters)
            : base(parameters)
        {
            mVmId = parameters.VmId;
            mMonitorCommand = parameters.Command;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The command text is forwarded exactly as given; this code does not validate or
            // change it.
            status = Broker.monitorCommand(mVmId.ToString(), mMonitorCommand);
            ProceedProxyReturnValue();
        }

    }

}
