/*
 * Defines serializable parameter objects for image actions such as copy, move, delete, merge,
 * template creation and import. ImagesActionsParametersBase carries the image id and starts with
 * Guid.Empty as the storage domain. Subclasses add a container and drive, removal lists, template
 * ids, disk info or import details. Values given to a constructor mostly become read-only, through
 * readonly fields or private setters. Optional settings are public settable properties. DataMember
 * marks the state that the data contract carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Represents the generic class of parameters to be used in require image actions - copy/move/delete.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImagesActionsParametersBase : StorageDomainParametersBase
    {
        /// <summary>
        /// The storage domain starts as Guid.Empty, and the base chain also leaves the storage pool
        /// empty. Callers set StorageDomainId afterwards through its public setter when the action
        /// needs one.
        /// </summary>
        public ImagesActionsParametersBase(Guid imageId)
            : base(Guid.Empty)
        {
            _imageId = imageId;
        }

        /// <summary>
        /// Gets the Image You want to act on
        /// </summary>
        public Guid ImageId
        {
            get { return _imageId; }
        }

        /// <summary>
        /// Destination Image only used on Copy/Move disk
        /// </summary>
        [DataMember]
        public Guid DestinationImageId { get; set; }

        /// <summary>
        /// Description - only used on Copy disk
        /// </summary>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// VmSnapshotId - only used on Copy disk
        /// </summary>
        [DataMember]
        public Guid VmSnapshotId { get; set; }

        /// <summary>
        /// Image group ID (all snapshots of a single drive).
        /// Used only for import purpose.
        /// </summary>
        [DataMember]
        public Guid ImageGroupID { get; set; }

        /// <summary>
        /// The data member is the field itself, so the id is carried by the data contract although
        /// ImageId has no setter.
        /// </summary>
        [DataMember]
        private readonly Guid _imageId;
    }

    /// <summary>
    /// Represents the generic class of parameters to be used in require image actions - copy/move/delete.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImagesContainterParametersBase : ImagesActionsParametersBase
    {
        [DataMember]
        const string _defaultDrive = "1";

        public ImagesContainterParametersBase(Guid imageId, string drive, Guid containerId)
            : base(imageId)
        {
            // A null or empty drive falls back to the default. For example, RemoveImageParameters
            // passes string.Empty and so gets drive "1".
            _drive = string.IsNullOrEmpty(drive) ? _defaultDrive : drive;
            _containerId = containerId;
        }

        public string Drive
        {
            get { return _drive; }
        }

        public Guid ContainerId
        {
            get { return _containerId; }
        }

        /// <summary>
        /// WipeAfterDelete - only used on RemoveImage operation, only for block storage
        /// </summary>
        [DataMember]
        public bool WipeAfterDelete { get; set;}

        [DataMember]
        private readonly string _drive;

        [DataMember]
        private readonly Guid _containerId;
    }

    [Serializable]
    [DataContract]
    public class MergeSnapshotParamenters : VmOperationParameterBase
    {
        /// <summary>
        /// destVmSnapshotId is nullable, so a merge can be described without a destination
        /// snapshot. vmGuid goes both to the base class and to the local _vmGuid field.
        /// </summary>
        public MergeSnapshotParamenters(Guid sourceVmSnapshotId, Guid? destVmSnapshotId, Guid vmGuid)
            : base(vmGuid)
        {
            _sourceVmSnapshotId = sourceVmSnapshotId;
            _destVmSnapshotId = destVmSnapshotId;
            _vmGuid = vmGuid;
        }

        [DataMember]
        private Guid _sourceVmSnapshotId;

        [DataMember]
        private Guid? _destVmSnapshotId;

        public Guid SourceVmSnapshotId
        {
            get { return _sourceVmSnapshotId; }
            set { _sourceVmSnapshotId = value; }
        }

        public Guid? DestVmSnapshotId
        {
            get { return _destVmSnapshotId; }
            set { _destVmSnapshotId = value; }
        }

        [DataMember]
        private Guid _vmGuid;
    }

    [Serializable]
    [DataContract]
    public class RemoveImageParameters : ImagesContainterParametersBase
    {
        /// <summary>
        /// The empty drive string makes the base pick the default drive. ForceDelete starts false
        /// and has to be set after construction.
        /// </summary>
        public RemoveImageParameters(Guid imageId, List<Guid> imagesToRemoveList, Guid containerID)
            : base(imageId, string.Empty, containerID)
        {
            ImagesToRemoveList = imagesToRemoveList;
            ForceDelete = false;
        }

        /// <summary>
        /// The list reference is kept as passed, including null. Only the setter is private.
        /// </summary>
        [DataMember]
        public List<Guid> ImagesToRemoveList { get; private set; }

        [DataMember]
        public DiskImage DiskImage { get; set; }



        /// <summary>
        /// This parameter determines whether to delete the image even it is part of a template
        /// </summary>
        [DataMember]
        public bool ForceDelete { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CreateImageTemplateParameters : ImagesActionsParametersBase
    {
        public CreateImageTemplateParameters(Guid imageId, Guid vmTemplateId, string vmTemplateName, Guid vmId)
            : base(imageId)
        {
            VmTemplateId = vmTemplateId;
            VmTemplateName = vmTemplateName;
            VmId = vmId;
        }

        [DataMember]
        public Guid VmTemplateId { get; private set; }

        [DataMember]
        public Guid VmId { get; private set; }

        [DataMember]
        public string VmTemplateName { get; private set; }
    }

    [Serializable]
    [DataContract]
    public class AddImageFromScratchParameters : ImagesActionsParametersBase
    {
        /// <summary>
        /// The vmTemplateId argument is stored as MasterVmId.
        /// </summary>
        public AddImageFromScratchParameters(Guid imageId, Guid vmTemplateId, DiskImageBase diskInfo)
            : base(imageId)
        {            
            MasterVmId = vmTemplateId;
            DiskInfo = diskInfo;
        }

        /// <summary>
        /// If ImageId.Empty -> assuming scratch, otherwise - create thin image from ImageId.
        /// </summary>
        [DataMember]
        public Guid MasterVmId { get; private set; }

        [DataMember]
        public DiskImageBase DiskInfo { get; private set; }
    }

    [DataContract]
    public class AddImageFromImportParameters : AddImageFromScratchParameters
    {
        public AddImageFromImportParameters(Guid imageId, Guid vmTemplateId, DiskImageBase diskInfo,
                                      string candidateID, string path, ImportCandidateSourceEnum source, bool force)
            : base(imageId, vmTemplateId, diskInfo)
        {
            CandidateID = candidateID;
            Path = path;
            Source = source;
            Force = force;
        }

        [DataMember]
        public string CandidateID { get; private set; }

        [DataMember]
        public string Path { get; private set; }

        [DataMember]
        public ImportCandidateSourceEnum Source { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }

    [DataContract]
    public class AddImagesFromImportParameters : AddImageFromImportParameters
    {
        /// <summary>
        /// In this bulk form the image id and MasterVmId are Guid.Empty and DiskInfo is a new empty
        /// DiskImageBase. Per-image data travels in BaseImageIDs and ImportedImages.
        /// </summary>
        public AddImagesFromImportParameters(string candidateID, Guid baseID, Dictionary<string, Guid> baseImageIDs, 
                                      string path, ImportCandidateSourceEnum source, bool force, Dictionary<string, List<DiskImage>> importedImages)
            : base(Guid.Empty, Guid.Empty, new DiskImageBase(), candidateID, path, source, force)
        {
            BaseID = baseID;
            BaseImageIDs = baseImageIDs;
            ImportedImages = importedImages;
        }

        [DataMember]
        public Guid BaseID { get; private set; }

        [DataMember]
        public Dictionary<string, Guid> BaseImageIDs { get; private set; }

        /// <summary>
        /// ImportedImages has no DataMember, so unlike its neighbours it is not part of the data
        /// contract.
        /// </summary>
        public Dictionary<string, List<DiskImage>> ImportedImages { get; private set; }
    }

    [Serializable]
    [DataContract]
    public class CreateSnapshotFromTemplateParameters : ImagesActionsParametersBase
    {
        /// <summary>
        /// The image id goes to the base class, while VmId is read-only after construction.
        /// </summary>
        public CreateSnapshotFromTemplateParameters(Guid imageId, Guid vmId)
            : base(imageId)
        {
            VmId = vmId;
        }

        [DataMember]
        public Guid VmId { get; private set; }
    }
}
