using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Records that a host runs no VMs any more.
    /// </summary>
    [DataContract]
    public class UpdateVdsVMsClearedVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public UpdateVdsVMsClearedVDSCommandParameters(int vdsId)
            : base(vdsId)
        {
        }
    }
}
