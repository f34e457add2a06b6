using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a snapshot volume on top of an image (ImageId) of the source image group.
    /// </summary>
    [DataContract]
    public class CreateSnapshotVDSCommandParameters : CreateImageVDSCommandParameters
    {
        /// <summary>
        /// imageGroupId goes to the base as the group of the new volume. sourceImageGroupId and
        /// imageId are set after the base constructor runs and name the image it builds on.
        /// </summary>
        public CreateSnapshotVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId, long imageSizeInBytes, VolumeType imageType, VolumeFormat volumeFormat, DiskType diskType, Guid sourceImageGroupId, Guid newImageID, string newImageDescription, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId, imageSizeInBytes, imageType, volumeFormat, diskType, newImageID, newImageDescription, compatibilityVersion)
        {
            ImageId = imageId;
            SourceImageGroupId = sourceImageGroupId;
        }

        [DataMember]
        public Guid ImageId { get; private set; }

        [DataMember]
        public Guid SourceImageGroupId { get; private set; }
    }
}
