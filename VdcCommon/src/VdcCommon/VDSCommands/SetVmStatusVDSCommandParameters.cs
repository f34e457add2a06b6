using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the status of a VM.
    /// </summary>
    [DataContract]
    public class SetVmStatusVDSCommandParameters : VDSParametersBase
    {
        /// <summary>
        /// This class derives from VDSParametersBase, not a host base, so it carries no host id.
        /// The VM is named only by VmId.
        /// </summary>
        public SetVmStatusVDSCommandParameters(Guid vmId, VMStatus status)
        {
            VmId = vmId;
            Status = status;
        }

        [DataMember]
        public Guid VmId { get; private set; }

        [DataMember]
        public VMStatus Status { get; private set; }
    }
}
