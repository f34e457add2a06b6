using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sends a monitor command to a VM.
    /// </summary>
    [DataContract]
    public class VmMonitorCommandVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        /// <summary>
        /// Command is stored exactly as given. This code neither checks nor changes it.
        /// </summary>
        public VmMonitorCommandVDSCommandParameters(int vdsId, Guid vmId, string command)
            : base(vdsId, vmId)
        {
            Command = command;
        }

        [DataMember]
        public string Command { get; private set; }
    }
}
