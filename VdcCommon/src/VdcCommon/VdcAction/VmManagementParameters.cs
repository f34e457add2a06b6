/*
 * Defines parameter objects for VM, disk, interface, storage pool, storage domain, move, copy and
 * import actions. A chain runs StoragePoolParametersBase, StorageDomainParametersBase,
 * MoveOrCopyParameters, MoveVmParameters, then ImportVmParameters. Each constructor forwards ids
 * to its base, and the import constructors then overwrite the domain and pool ids directly.
 * Several add-VM variants reuse AddVmFromScratchParameters. Some of them pass a fresh VmStatic or
 * a one-element list holding an empty DiskImageBase.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class AddVmFromScratchParameters : VmManagementParametersBase
    {
        /// <summary>
        /// Backing field for Interfaces. It is null after the parameterless constructor and an
        /// empty list after the three-argument one.
        /// </summary>
        [DataMember]
        private List<Interface> _interfaces;

        /// <summary>
        /// Leaves DiskInfoList and Interfaces null.
        /// </summary>
        public AddVmFromScratchParameters()
        {
        }

        public AddVmFromScratchParameters(VmStatic vmStatic, List<DiskImageBase> diskInfoList, Guid storageDomainId)
        : base(vmStatic)
        {
            // A null disk list becomes an empty list, so after this constructor DiskInfoList is
            // never null.
            DiskInfoList = diskInfoList ?? new List<DiskImageBase>();
            StorageDomainId = storageDomainId;
            _interfaces = new List<Interface>();
        }

        [DataMember]
        public List<DiskImageBase> DiskInfoList { get; set; }

        public List<Interface> Interfaces { get { return _interfaces; } set { _interfaces = value; } }
    }

    [Serializable]
    [DataContract]
    public class AddDiskToVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// StorageDomainId and VmSnapshotId stay Guid.Empty until set.
        /// </summary>
        public AddDiskToVmParameters(Guid vmId, DiskImageBase diskInfo)
            : base(vmId)
        {
            DiskInfo = diskInfo;
        }

        [DataMember]
        public DiskImageBase DiskInfo { get; set; }

        [DataMember]
        public Guid StorageDomainId { get; set; }

        [DataMember]
        public Guid VmSnapshotId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RemoveDisksFromVmParameters : VmOperationParameterBase
    {
        public RemoveDisksFromVmParameters(Guid vmId, List<Guid> imageIds)
            : base(vmId)
        {
            // The id list is kept as passed, including null.
            ImageIds = imageIds;
        }

        [DataMember]
        public List<Guid> ImageIds { get; set; }
    }

    [DataContract]
    public class UpdateVmDiskParameters : AddDiskToVmParameters
    {
        /// <summary>
        /// Reuses the add-disk fields and adds the id of the image being updated.
        /// </summary>
        public UpdateVmDiskParameters(Guid vmId, Guid imageId, DiskImageBase diskInfo)
            : base(vmId, diskInfo)
        {
            ImageId = imageId;
        }

        [DataMember]
        public Guid ImageId { get; set; }
    }


    [Serializable]
    [DataContract]
    public class StoragePoolParametersBase : VdcActionParametersBase
    {
        /// <summary>
        /// VDS where the action will occured. Relevant to some StoragePool manage operations.
        /// </summary>
        [DataMember]
        public int VdsId { get; set;}

        /// <summary>
        /// VdsId starts at 0 and SuppressCheck at false until set.
        /// </summary>
        public StoragePoolParametersBase(Guid storagePoolId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; set; }

        /// <summary>
        /// Has no DataMember, so this flag is not carried by the data contract.
        /// </summary>
        public bool SuppressCheck { get; set; }
    }

    [Serializable]
    [DataContract]
    public class StorageDomainParametersBase : StoragePoolParametersBase
    {
        [DataMember]
        public Guid StorageDomainId { get; set; }

        [DataMember]
        /// <summary>
        /// If the storage domain is defined as internal
        /// </summary>
        public bool IsInternal { get; set; }

        /// <summary>
        /// The storage pool starts as Guid.Empty. The import parameter classes below overwrite
        /// StoragePoolId after this runs.
        /// </summary>
        public StorageDomainParametersBase(Guid storageDomainId)
            : base(Guid.Empty)
        {
            StorageDomainId = storageDomainId;
        }
    }

    [Serializable]
    [DataContract]
    public class MoveOrCopyParameters : StorageDomainParametersBase
    {
        /// <summary>
        /// The container id names the VM or template being moved or copied. CopyCollapse starts
        /// false and DiskInfoList null until set.
        /// </summary>
        public MoveOrCopyParameters(Guid containerId, Guid storageDomainId)
            : base(storageDomainId)
        {
            ContainerId = containerId;
            TemplateMustExists = false;
            ForceOverride = false;
        }

        [DataMember]
        public Guid ContainerId { get; set; }

        /// <summary>
        /// This parameter determines wehter to copy (i.e. create thin image - in case of copy of assigned VM or Template) or to collapse (create duplicate image of all snapshots - in case of disk only) images of containers
        /// </summary>
        [DataMember]
        public bool CopyCollapse { get; set; }

        /// <summary>
        /// Containers images holder.
        /// </summary>
        [DataMember]
        public Dictionary<string, DiskImageBase> DiskInfoList { get; set; }

        [DataMember]
        public bool TemplateMustExists { get; set; }

        /// <summary>
        /// Stand in to override for image re-upload.
        /// </summary>
        [DataMember]
        public bool ForceOverride { get; set; }
    }

    [Serializable]
    [DataContract]
    public class MoveVmParameters : MoveOrCopyParameters
    {
        /// <summary>
        /// The VM id becomes the ContainerId of the move.
        /// </summary>
        public MoveVmParameters(Guid vmId, Guid storageDomainId)
            : base(vmId, storageDomainId)
        {
        }
    }

    [Serializable]
    [DataContract]
    public class ImprotVmTemplateParameters : MoveOrCopyParameters
    {
        /// <summary>
        /// template.vmt_guid becomes ContainerId, so a null template throws here. The destination
        /// domain is stored both as DestDomainId and as StorageDomainId. StoragePoolId replaces the
        /// Guid.Empty set by StorageDomainParametersBase.
        /// </summary>
        public ImprotVmTemplateParameters(Guid storagePoolId, Guid sourceDomainId, Guid destDomainId, int vdsGroupId, VmTemplate template)
        : base(template.vmt_guid, destDomainId)
        {
            VmTemplate = template;
            DestDomainId = destDomainId;
            SourceDomainId = sourceDomainId;
            DestDomainId = destDomainId;
            StorageDomainId = DestDomainId;
            StoragePoolId = storagePoolId;
            VdsGroupId = vdsGroupId;
        }

        [DataMember]
        public Guid SourceDomainId { get; set; }

        [DataMember]
        public Guid DestDomainId { get; set; }

        [DataMember]
        public VmTemplate VmTemplate { get; set; }

        [DataMember]
        public List<DiskImage> Images { get; set; }

        [DataMember]
        public int VdsGroupId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ImportVmParameters : MoveVmParameters
    {
        /// <summary>
        /// vm.vm_guid becomes ContainerId, so a null vm throws here. The destination domain also
        /// becomes StorageDomainId, and StoragePoolId replaces the empty pool id from the base
        /// chain.
        /// </summary>
        public ImportVmParameters(VM vm, Guid sourceStorageDomainId, Guid destStorageDomainId, Guid storagePoolId, int vdsGroupId)
        : base(vm.vm_guid, destStorageDomainId)
        {
            _vm = vm;
            _sourceDomainId = sourceStorageDomainId;
            _destDomainId = destStorageDomainId;
            StorageDomainId = destStorageDomainId;
            StoragePoolId = storagePoolId;
            _vdsGroupId = vdsGroupId;
        }

        [DataMember]
        private readonly VM _vm;

        [DataMember]
        private readonly Guid _sourceDomainId;

        [DataMember]
        private readonly Guid _destDomainId;

        /// <summary>
        /// Unlike the other import fields, _images and _vdsGroupId are not readonly, so they stay
        /// settable through Images and VdsGroupId. _images is null until set.
        /// </summary>
        [DataMember]
        private List<DiskImage> _images;

        [DataMember]
        private int _vdsGroupId;

        /// <summary>
        /// gets the Vm object
        /// </summary>
        public VM Vm
        {
            get { return _vm; }
        }

        public Guid SourceDomainId
        {
            get { return _sourceDomainId; }
        }

        public Guid DestDomainId
        {
            get { return _destDomainId; }
        }

        public List<DiskImage> Images
        {
            get { return _images; }
            set { _images = value; }
        }

        public int VdsGroupId
        {
            get { return _vdsGroupId; }
            set { _vdsGroupId = value; }
        }
    }

    [DataContract]
    public class AddVmAndAttachToUserParameters : AddVmFromScratchParameters
    {
        /// <summary>
        /// The user id and the fromScratch flag are kept readonly. The rest goes to the
        /// add-from-scratch constructor, which turns a null disk list into an empty one.
        /// </summary>
        public AddVmAndAttachToUserParameters(VmStatic vmStatic, List<DiskImageBase> diskInfoList, bool fromScratch, Guid userId, Guid storageDomainId)
            : base(vmStatic, diskInfoList, storageDomainId)
        {
            _fromScratch = fromScratch;
            _userId = userId;
        }

        [DataMember]
        private readonly bool _fromScratch;

        [DataMember]
        private readonly Guid _userId;

        public bool FromScratch
        {
            get { return _fromScratch; }
        }

        public Guid UserId
        {
            get { return _userId; }
        }
    }

    [DataContract]
    public class AddVMFromImportCandidateParameters : AddVmFromScratchParameters
    {
        /// <summary>
        /// Leaves the candidate info and VmNewName null, and through the base also DiskInfoList and
        /// Interfaces.
        /// </summary>
        public AddVMFromImportCandidateParameters()
        {
            _vmNewName = null;
        }
        /// <summary>
        /// The VM details are not given here: the base gets an empty VmStatic and a single empty
        /// DiskImageBase. VmNewName stays null.
        /// </summary>
        public AddVMFromImportCandidateParameters(VdcQueries.CandidateInfoParameters candidateInfoParameters, bool force, Guid storageDomainId)
            : base(new VmStatic(), new List<DiskImageBase> { new DiskImageBase() }, storageDomainId)
        {
            _vmNewName = null;
            _candidateInfoParameters = candidateInfoParameters;
            Force = force;
        }

        /// <summary>
        /// Same as the previous form, except that VmNewName holds the given name.
        /// </summary>
        public AddVMFromImportCandidateParameters(VdcQueries.CandidateInfoParameters candidateInfoParameters, string vmNewName, bool force, Guid storageDomainId)
            : base(new VmStatic(), new List<DiskImageBase> { new DiskImageBase() }, storageDomainId)
        {
            _candidateInfoParameters = candidateInfoParameters;
            _vmNewName = vmNewName;
            Force = force;
        }

        [DataMember]
        private readonly VdcQueries.CandidateInfoParameters _candidateInfoParameters;

        [DataMember]
        private readonly string _vmNewName;

        [DataMember]
        public bool Force { get; protected set; }

        public VdcQueries.CandidateInfoParameters CandidateInfoParams
        {
            get { return _candidateInfoParameters; }
        }

        public string VmNewName
        {
            get { return _vmNewName; }
        }
    }

    [Serializable]
    [DataContract]
    public class AddVmAndAttachToPoolParameters : AddVmFromScratchParameters
    {
        /// <summary>
        /// currVm is passed through with a single empty disk entry. PoolId and CurrentVmName are
        /// fixed once constructed.
        /// </summary>
        public AddVmAndAttachToPoolParameters(VmStatic currVm, int poolId, string currentVmName, Guid storageDomainId)
            : base(currVm, new List<DiskImageBase> { new DiskImageBase() }, storageDomainId)
        {
            _poolId = poolId;
            _currentVmName = currentVmName;
        }

        [DataMember]
        private readonly int _poolId;

        [DataMember]
        private readonly string _currentVmName;

        public int PoolId
        {
            get { return _poolId; }
        }

        public string CurrentVmName
        {
            get { return _currentVmName; }
        }

    }

    [DataContract]
    public class AddVmInterfaceParameters : VmOperationParameterBase
    {
        public AddVmInterfaceParameters(Guid vmId, Interface iface)
            : base(vmId)
        {
            _interface = iface;
        }
        [DataMember]
        private readonly Interface _interface;

        public Interface Interface
        {
            get { return _interface; }
        }
    }

    [DataContract]
    public class RemoveVmInterfaceParameters : VmOperationParameterBase
    {
        public RemoveVmInterfaceParameters(Guid vmId, Guid ifaceId)
            : base(vmId)
        {
            _interfaceId = ifaceId;
        }

        [DataMember]
        private readonly Guid _interfaceId;

        public Guid InterfaceId
        {
            get { return _interfaceId; }
        }
    }

    [Serializable]
    [DataContract]
    public class HibernateVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// AutomaticSuspend starts false until set.
        /// </summary>
        public HibernateVmParameters(Guid vmId)
            : base(vmId)
        {
        }

        /// <summary>
        /// If true, the VM's truly will be put into 'Suspend' state. 
        /// If false, It means user request: the VM is currently under hibernation process and must be automatically suspended.
        /// </summary>
        [DataMember]
        public bool AutomaticSuspend { get; set; }

    }
}
