using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Shuts a host down, or reboots it.
    /// </summary>
    [DataContract]
    public class ShutdownVdsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// False shuts the host down and true reboots it. The value never changes after
        /// construction.
        /// </summary>
        public ShutdownVdsVDSCommandParameters(int vdsId, bool reboot)
            : base(vdsId)
        {
            Reboot = reboot;
        }

        [DataMember]
        public bool Reboot { get; private set; }
    }
}
