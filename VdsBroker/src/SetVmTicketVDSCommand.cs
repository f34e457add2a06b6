/*
 * Sets the console ticket for a VM through the broker and processes the returned status. The VM
 * id, ticket and validity time are captured at construction and sent as strings.
 */
using System;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class SetVmTicketVDSCommand : VdsBrokerCommand
    {
        private Guid mVmId;
        private string mTicket;
        private int mValidTime;
        internal SetVmTicketVDSCommand(SetVmTicketVDSCommandParameters parameters)
            : base(parameters)
        {
            mVmId = parameters.VmId;
            mTicket = parameters.Ticket;
            mValidTime = parameters.ValidTime;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The validity time is sent as its decimal text, so 120 is sent as "120".
            status = Broker.setVmTicket(mVmId.ToString(), mTicket, mValidTime.ToString());
            ProceedProxyReturnValue();
        }
    }
}
