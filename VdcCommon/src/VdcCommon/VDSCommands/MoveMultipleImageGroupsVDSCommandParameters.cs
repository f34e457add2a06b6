/*
 * Carries a source pool and domain, a destination domain, a container id and the disk images they
 * apply to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class MoveMultipleImageGroupsVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        [DataMember]
        public Guid DstDomainId { get; private set; }
        [DataMember]
        public Guid ContainerId { get; private set; }
        [DataMember]
        public List<DiskImage> ImagesList { get; private set; }

        /// <summary>
        /// The base class receives Guid.Empty as its third argument, so the images to act on come
        /// only from ImagesList.
        /// </summary>
        public MoveMultipleImageGroupsVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, List<DiskImage> imagesList,
            Guid dstStorageDomainId, Guid containerId)
            : base(storagePoolId, storageDomainId, Guid.Empty)
        {
            this.DstDomainId = dstStorageDomainId;
            this.ContainerId = containerId;
            // The list is stored by reference and is not copied or checked, so a null list or
            // later changes by the caller pass straight through.
            this.ImagesList = imagesList;
        }
    }
}
