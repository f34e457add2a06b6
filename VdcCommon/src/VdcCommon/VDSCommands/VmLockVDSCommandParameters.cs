using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Locks the screen of a VM.
    /// </summary>
    [DataContract]
    public class VmLockVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public VmLockVDSCommandParameters(int vdsId, Guid vmId)
            : base(vdsId, vmId)
        {
        }
    }
}
