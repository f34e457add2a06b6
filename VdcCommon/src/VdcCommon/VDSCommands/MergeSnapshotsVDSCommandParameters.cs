using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Merges the snapshots between ImageId and ImageId2 of an image group.
    /// </summary>
    [DataContract]
    public class MergeSnapshotsVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        /// <summary>
        /// imageId goes to the base and imageId2 stays here. The two ends keep the order given,
        /// with no check that they differ.
        /// </summary>
        public MergeSnapshotsVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid vmId, Guid imageGroupId, Guid imageId, Guid imageId2, bool postZero, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
            VmId = vmId;
            ImageId2 = imageId2;
            PostZero = postZero;
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public Guid VmId { get; private set; }

        [DataMember]
        public Guid ImageId2 { get; private set; }

        [DataMember]
        public bool PostZero { get; private set; }
    }
}
