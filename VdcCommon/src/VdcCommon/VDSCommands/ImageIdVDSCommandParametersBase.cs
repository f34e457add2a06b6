using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Base for the storage pool manager commands on one image (volume) of an image group.
    /// </summary>
    [DataContract]
    public class ImageIdVDSCommandParametersBase : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        public ImageIdVDSCommandParametersBase(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            ImageId = imageId;
        }

        [DataMember]
        public Guid ImageId { get; private set; }
    }
}
