using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Opens a SPICE console to a VM display on a host.
    /// </summary>
    [DataContract]
    public class StartSpiceVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The host address is passed apart from vdsId. Ticket is a data member, so it appears in
        /// every serialized copy of these parameters.
        /// </summary>
        public StartSpiceVDSCommandParameters(int vdsId, string vdsIp, int guestPort, string ticket)
            : base(vdsId)
        {
            VdsIp = vdsIp;
            GuestPort = guestPort;
            Ticket = ticket;
        }

        [DataMember]
        public string VdsIp { get; private set; }

        [DataMember]
        public int GuestPort { get; private set; }

        [DataMember]
        public string Ticket { get; private set; }
    }
}
