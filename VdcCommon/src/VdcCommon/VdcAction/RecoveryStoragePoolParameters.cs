/*
 * Reuses ReconstructMasterParameters with no domain id or deactivate flag and adds a new master
 * domain id.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class RecoveryStoragePoolParameters : ReconstructMasterParameters
    {
        public RecoveryStoragePoolParameters(Guid storagePoolId, Guid newMasterDomainId)
            : base(storagePoolId, Guid.Empty, false)
        {
            NewMasterDomainId = newMasterDomainId;
        }

        [DataMember]
        public Guid NewMasterDomainId { get; set; }
    }
}
