using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Saves the live state of a VM running on a host.
    /// </summary>
    [DataContract]
    public class UpdateVmDynamicDataVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public UpdateVmDynamicDataVDSCommandParameters(int vdsId, VmDynamic vmDynamic)
            : base(vdsId)
        {
            VmDynamic = vmDynamic;
        }

        [DataMember]
        public VmDynamic VmDynamic { get; private set; }
    }
}
