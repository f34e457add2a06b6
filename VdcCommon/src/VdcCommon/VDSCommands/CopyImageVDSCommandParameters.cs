using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Copies an image of a VM or template to a new image group (and domain).
    /// </summary>
    [DataContract]
    public class CopyImageVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        /// <summary>
        /// storageDomainId and imageGroupId name the source; DstStorageDomainId, dstImageGroupId
        /// and DstImageId name the target. Nothing here checks that they differ.
        /// </summary>
        public CopyImageVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid vmId, Guid imageGroupId, Guid imageId, Guid dstImageGroupId, Guid dstImageId, string imageDescription, Guid dstStorageDomainId, CopyVolumeType copyVolumeType, VolumeFormat volumeFormat, VolumeType preallocate, bool postZero, bool force, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
            VmId = vmId;
            // The parameter has the same name as the property, so this. is needed; without it the
            // parameter would be assigned to itself and the property would stay Guid.Empty.
            this.dstImageGroupId = dstImageGroupId;
            DstImageId = dstImageId;
            ImageDescription = imageDescription;
            DstStorageDomainId = dstStorageDomainId;
            CopyVolumeType = copyVolumeType;
            VolumeFormat = volumeFormat;
            Preallocate = preallocate;
            PostZero = postZero;
            Force = force;
            // CompatibilityVersion is inherited and is set here, after the base constructor has
            // run.
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public Guid VmId { get; private set; }

        [DataMember]
        public Guid dstImageGroupId { get; private set; }

        [DataMember]
        public Guid DstImageId { get; private set; }

        [DataMember]
        public string ImageDescription { get; private set; }

        [DataMember]
        public Guid DstStorageDomainId { get; private set; }

        [DataMember]
        public CopyVolumeType CopyVolumeType { get; private set; }

        [DataMember]
        public VolumeFormat VolumeFormat { get; private set; }

        [DataMember]
        public VolumeType Preallocate { get; private set; }

        [DataMember]
        public bool PostZero { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }
}
