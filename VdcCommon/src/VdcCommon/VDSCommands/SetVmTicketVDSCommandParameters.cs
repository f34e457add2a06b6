using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the display ticket (password) of a VM for ValidTime seconds.
    /// </summary>
    [DataContract]
    public class SetVmTicketVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public SetVmTicketVDSCommandParameters(int vdsId, Guid vmId, string ticket, int validTime)
            : base(vdsId, vmId)
        {
            Ticket = ticket;
            ValidTime = validTime;
        }

        [DataMember]
        public string Ticket { get; private set; }

        [DataMember]
        public int ValidTime { get; private set; }
    }
}
