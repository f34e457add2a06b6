using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Logs the user off a VM.
    /// </summary>
    [DataContract]
    public class VmLogoffVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        /// <summary>
        /// The host and VM ids go to the base class. Force is fixed once it is built.
        /// </summary>
        public VmLogoffVDSCommandParameters(int vdsId, Guid vmId, bool force)
            : base(vdsId, vmId)
        {
            Force = force;
        }

        [DataMember]
        public bool Force { get; private set; }
    }
}
