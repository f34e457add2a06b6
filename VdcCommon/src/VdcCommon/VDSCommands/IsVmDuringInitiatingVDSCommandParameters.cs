/*
 * Carries only the VM id needed to check whether a VM is still starting, with no host or pool id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Asks whether a VM is still starting.
    /// </summary>
    [DataContract]
    public class IsVmDuringInitiatingVDSCommandParameters : VDSParametersBase
    {
        public IsVmDuringInitiatingVDSCommandParameters(Guid vmId)
        {
            VmId = vmId;
        }

        /// <summary>
        /// The private setter means only the constructor sets this id; deserialization restores it
        /// through DataMember.
        /// </summary>
        [DataMember]
        public Guid VmId { get; private set; }
    }
}
