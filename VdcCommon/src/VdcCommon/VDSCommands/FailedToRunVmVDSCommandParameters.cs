using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Records that a VM failed to run on a host.
    /// </summary>
    [DataContract]
    public class FailedToRunVmVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public FailedToRunVmVDSCommandParameters(int vdsId)
            : base(vdsId)
        {
        }
    }
}
