using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sends a command to the agent in a VM.
    /// </summary>
    [DataContract]
    public class RunVmHyperChannelCommandVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public RunVmHyperChannelCommandVDSCommandParameters(int vdsId, Guid vmId, string hcCommand)
            : base(vdsId, vmId)
        {
            HcCommand = hcCommand;
        }

        [DataMember]
        public string HcCommand { get; private set; }
    }
}
