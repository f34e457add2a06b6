/*
 * Defines parameters for image-group move and copy actions. Both types pass the container id to
 * ImagesContainterParametersBase as its third argument, with an empty string as its second. The
 * single-group type records storage domain, group id and operation and sets its options to
 * defaults. The multi-group type carries a list of disk images instead of one group id.
 */
using System;
using System.Collections.Generic;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public class MoveOrCopyImageGroupParameters : ImagesContainterParametersBase
    {
        /// <summary>
        /// The leaf snapshot id goes to the base as its first argument. Callers change the defaults
        /// through the public setters: no copy collapse, Unassigned format and type, no post-zero
        /// and no forced override.
        /// </summary>
        public MoveOrCopyImageGroupParameters(Guid containerId, Guid imageGroupId, Guid leafSnapshotID, Guid storageDomainId,
                                              VdcDAL.ImageOperation operation)
            : base(leafSnapshotID, string.Empty, containerId)
        {
            StorageDomainId = storageDomainId;
            ImageGroupID = imageGroupId;
            Operation = operation;
            UseCopyCollapse = false;
            VolumeFormat = VdcDAL.VolumeFormat.Unassigned;
            VolumeType = VdcDAL.VolumeType.Unassigned;
            PostZero = false;
            ForceOverride = false;
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public VdcDAL.ImageOperation Operation { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool UseCopyCollapse { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public VdcDAL.VolumeFormat VolumeFormat { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public VdcDAL.VolumeType VolumeType { get; set; }
        /// <summary>
        /// CopyVolumeType and AddImageDomainMapping are not set in the constructor and keep their
        /// type defaults.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public VdcDAL.CopyVolumeType CopyVolumeType { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool AddImageDomainMapping { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool PostZero { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool ForceOverride {get; set;}

        /// <summary>
        /// Without a DataMember attribute this property is not carried by data-contract
        /// serialization.
        /// </summary>
        public Guid? SourceDomainId { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public class MoveMultipleImageGroupsParameters : ImagesContainterParametersBase
    {
        public MoveMultipleImageGroupsParameters(Guid containerId, List<VdcDAL.DiskImage> imagesList, Guid storageDomainId)
            : base(Guid.Empty, string.Empty, containerId)
        {
            StorageDomainId = storageDomainId;
            ImagesList = imagesList;
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public List<VdcDAL.DiskImage> ImagesList { get; private set; }

        /// <summary>
        /// Builds entries of the form 'group id': 'wipe flag', joined by ", ". For two images it
        /// gives "'g1': 'True', 'g2': 'False'", and for an empty list it gives "".
        /// </summary>
        private string BuildImageDictString()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var diskImage in ImagesList)
            {
                sb.Append("'")
                    .Append(diskImage.image_group_id.ToString())
                    .Append("'")
                    .Append(": ")
                    .Append("'")
                    .Append(diskImage.wipe_after_delete.ToString())
                    .Append("'")
                    .Append(", ");
            }
            // TrimEnd removes the final ", " left by the loop.
            return sb.ToString().TrimEnd(' ', ',');
        }
    }
}
