using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a new image (volume) in an image group; CompatibilityVersion picks the form of the call.
    /// </summary>
    [DataContract]
    public class CreateImageVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        public CreateImageVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, long imageSizeInBytes, VolumeType imageType, VolumeFormat volumeFormat, DiskType diskType, Guid newImageID, string newImageDescription, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            // A long holds sizes past the int limit of 2,147,483,647; a 10 GiB image is
            // 10,737,418,240 bytes.
            ImageSizeInBytes = imageSizeInBytes;
            ImageType = imageType;
            VolumeFormat = volumeFormat;
            DiskType = diskType;
            NewImageID = newImageID;
            NewImageDescription = newImageDescription;
            // The base constructor does not take the compatibility version, so the inherited
            // property is set here. Subclasses get it by passing it through.
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public long ImageSizeInBytes { get; private set; }

        [DataMember]
        public VolumeType ImageType { get; private set; }

        [DataMember]
        public VolumeFormat VolumeFormat { get; private set; }

        [DataMember]
        public DiskType DiskType { get; private set; }

        [DataMember]
        public Guid NewImageID { get; private set; }

        [DataMember]
        public string NewImageDescription { get; private set; }
    }
}
