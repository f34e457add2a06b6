/*
 * Defines the parameter objects handed to host (VDS) commands. VDSParametersBase holds only an
 * asynchronous-run flag, VdsIdVDSCommandParametersBase adds a host id, and further layers add a VM
 * id and command-specific values. Each object is filled through its constructor and then read
 * through get-only properties; RunAsync and Vds are the only members a caller can set afterwards.
 * The base class lists the derived parameter types, plus string[] and VM, as KnownType entries, so
 * the DataContractSerializer accepts those instances wherever a VDSParametersBase is declared.
 * Most DataMember attributes sit on the private fields, so serialization reads and writes those
 * fields rather than the properties.
 */
using System;
using System.Linq;
using VdcDAL;
using System.Runtime.Serialization;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Help class that holds the parameters of VDS command instead of just passing the values
    /// <para>
    /// This class has all the base params. If a command needs more extra params it must define another class
    /// which inherits from this class and add to it the params it needs.
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(ResetIrsVDSCommandParameters))]
    [KnownType(typeof(AttachStorageDomainVDSCommandParameters))]
    [KnownType(typeof(GetStorageConnectionsListVDSCommandParameters))]
    [KnownType(typeof(ConnectStorageServerVDSCommandParameters))]
    [KnownType(typeof(ExtendStorageDomainVDSCommandParameters))]
    [KnownType(typeof(ActivateVdsVDSCommandParameters))]
    [KnownType(typeof(AddVdsVDSCommandParameters))]
    [KnownType(typeof(RemoveVdsVDSCommandParameters))]
    [KnownType(typeof(CreateVmVDSCommandParameters))]
    [KnownType(typeof(VdsAndVmIDVDSParametersBase))]
    [KnownType(typeof(DestroyVmVDSCommandParameters))]
    [KnownType(typeof(PauseVDSCommandParameters))]
    [KnownType(typeof(HibernateVDSCommandParameters))]
    [KnownType(typeof(ResumeVDSCommandParameters))]
    [KnownType(typeof(MigrateVDSCommandParameters))]
    [KnownType(typeof(ChangeDiskVDSCommandParameters))]
    [KnownType(typeof(VmLogonVDSCommandParameters))]
    [KnownType(typeof(VmLogoffVDSCommandParameters))]
    [KnownType(typeof(VmLockVDSCommandParameters))]
    [KnownType(typeof(VmMonitorCommandVDSCommandParameters))]
    [KnownType(typeof(SetVmTicketVDSCommandParameters))]
    [KnownType(typeof(SetVdsStatusVDSCommandParameters))]
    [KnownType(typeof(SetVmStatusVDSCommandParameters))]
    [KnownType(typeof(FailedToRunVmVDSCommandParameters))]
    [KnownType(typeof(IsVmDuringInitiatingVDSCommandParameters))]
    [KnownType(typeof(CreateImageVDSCommandParameters))]
    [KnownType(typeof(ImageIdVDSCommandParametersBase))]
    [KnownType(typeof(DestroyImageVDSCommandParameters))]
    [KnownType(typeof(GetImageInfoVDSCommandParameters))]
    [KnownType(typeof(CopyImageVDSCommandParameters))]
    [KnownType(typeof(CreateSnapshotVDSCommandParameters))]
    [KnownType(typeof(MergeSnapshotsVDSCommandParameters))]
    [KnownType(typeof(SetImageDescriptionVDSCommandParameters))]
    [KnownType(typeof(SetImageLegalityVDSCommandParameters))]
    [KnownType(typeof(GetImportCandidatesVDSCommandParameters))]
    [KnownType(typeof(GetCandidateInfoVDSCommandParameters))]
    [KnownType(typeof(ImportCandidateVDSCommandParameters))]
    [KnownType(typeof(ExportCandidateVDSCommandParameters))]
    [KnownType(typeof(StartSpiceVDSCommandParameters))]
    [KnownType(typeof(RunVmHyperChannelCommandVDSCommandParameters))]
    [KnownType(typeof(ShutdownVdsVDSCommandParameters))]
    [KnownType(typeof(IrsBaseVDSCommandParameters))]
    [KnownType(typeof(UpdateVdsVMsClearedVDSCommandParameters))]
    [KnownType(typeof(NetworkVdsmVDSCommandParameters))]
    [KnownType(typeof(string[]))]
    [KnownType(typeof(VdsIdVDSCommandParametersBase))]
    [KnownType(typeof(VM))]
    [KnownType(typeof(ValidateStorageDomainVDSCommandParameters))]
    [KnownType(typeof(CreateStorageDomainVDSCommandParameters))]
    [KnownType(typeof(ActivateStorageDomainVDSCommandParameters))]
    [KnownType(typeof(DeactivateStorageDomainVDSCommandParameters))]
    [KnownType(typeof(DetachStorageDomainVDSCommandParameters))]
    [KnownType(typeof(FormatStorageDomainVDSCommandParameters))]
    [KnownType(typeof(SetStorageDomainDescriptionVDSCommandParameters))]
    [KnownType(typeof(GetStorageDomainInfoVDSCommandParameters))]
    [KnownType(typeof(GetStorageDomainStatsVDSCommandParameters))]
    [KnownType(typeof(GetStorageDomainsListVDSCommandParameters))]
    [KnownType(typeof(CreateStoragePoolVDSCommandParameters))]
    [KnownType(typeof(SetStoragePoolDescriptionVDSCommandParameters))]
    [KnownType(typeof(ConnectStoragePoolVDSCommandParameters))]
    [KnownType(typeof(DisconnectStoragePoolVDSCommandParameters))]
    [KnownType(typeof(GetStoragePoolInfoVDSCommandParameters))]
    [KnownType(typeof(DeleteImageGroupVDSCommandParameters))]
    [KnownType(typeof(MoveImageGroupVDSCommandParameters))]
    [KnownType(typeof(GetImageDomainsListVDSCommandParameters))]
    [KnownType(typeof(CreateVGVDSCommandParameters))]
    [KnownType(typeof(RemoveVGVDSCommandParameters))]
    [KnownType(typeof(GetVGInfoVDSCommandParameters))]
    [KnownType(typeof(GetDeviceInfoVDSCommandParameters))]
    [KnownType(typeof(SetMaxHostsVDSCommandParameters))]
    [KnownType(typeof(DiscoverSendTargetsVDSCommandParameters))]
    [KnownType(typeof(RefreshStoragePoolVDSCommandParameters))]
    [KnownType(typeof(SpmStartVDSCommandParameters))]
    [KnownType(typeof(SpmStopVDSCommandParameters))]
    [KnownType(typeof(SpmStatusVDSCommandParameters))]
    [KnownType(typeof(FenceSpmStorageVDSCommandParameters))]
    [KnownType(typeof(HSMTaskGuidBaseVDSCommandParameters))]
    [KnownType(typeof(SPMTaskGuidBaseVDSCommandParameters))]
    [KnownType(typeof(UpdateVMVDSCommandParameters))]
    [KnownType(typeof(RemoveVMVDSCommandParameters))]
    [KnownType(typeof(FenceVdsVDSCommandParameters))]
    [KnownType(typeof(UpdateVmDynamicDataVDSCommandParameters))]
    [KnownType(typeof(UpdateVdsDynamicDataVDSCommandParameters))]
    [KnownType(typeof(GetVmsInfoVDSCommandParameters))]
    [KnownType(typeof(GetDeviceListVDSCommandParameters))]
    public class VDSParametersBase
    {
        // Defaults to true, so a command runs asynchronously unless a caller sets RunAsync to
        // false. The DataContractSerializer runs neither constructors nor field initializers when
        // it deserializes, so on the receiving side this value comes only from the serialized
        // data.
        [DataMember]
        private bool _runAsync = true;

        public bool RunAsync
        {
            get { return _runAsync; }
            set { _runAsync = value; }
        }
    }

    /// <summary>
    /// Adds the target host id. Every other type below derives from it, either directly or through
    /// VdsAndVmIDVDSParametersBase.
    /// </summary>
    [DataContract]
    public class VdsIdVDSCommandParametersBase : VDSParametersBase
    {
        /// <summary>
        /// The host id is readonly and has no setter, so an instance addresses the same host for
        /// its whole life.
        /// </summary>
        [DataMember]
        private readonly int _vdsId;

        public VdsIdVDSCommandParametersBase(int vdsId)
        {
            _vdsId = vdsId;
        }

        public int VdsId
        {
            get { return _vdsId; }
        }
    }

    /// <summary>
    /// Carries the whole VDS object alongside its id. The Vds auto-property has no DataMember
    /// attribute, so the data contract carries only the id, and a deserialized instance has Vds
    /// left null.
    /// </summary>
    [DataContract]
    public class VdsIdAndVdsVDSCommandParametersBase : VdsIdVDSCommandParametersBase
    {
        public VDS Vds{get;set;}

        /// <summary>
        /// Reads vds.vds_id before the body runs, so vds must not be null. Vds can still be
        /// reassigned later, and a later assignment does not change VdsId.
        /// </summary>
        public VdsIdAndVdsVDSCommandParametersBase(VDS vds) : base(vds.vds_id)
        {
            Vds = vds;
        }

        /// <summary>
        /// Id-only form: Vds stays null until a caller assigns it.
        /// </summary>
        public VdsIdAndVdsVDSCommandParametersBase(int vdsId) : base(vdsId)
        {
        }
    }

    /// <summary>
    /// Adds nothing to its base. The distinct type names the command and appears as a KnownType on
    /// VDSParametersBase, so it survives serialization as itself.
    /// </summary>
    [DataContract]
    public class ActivateVdsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public ActivateVdsVDSCommandParameters(int vdsId) : base(vdsId)
        {
        }
    }

    /// <summary>
    /// Carries only the host id, like the activate parameters above.
    /// </summary>
    [DataContract]
    public class AddVdsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public AddVdsVDSCommandParameters(int vdsId) : base(vdsId)
        {
        }
    }

    /// <summary>
    /// Carries only the host id; the type alone names the command.
    /// </summary>
    [DataContract]
    public class RemoveVdsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public RemoveVdsVDSCommandParameters(int vdsId) : base(vdsId)
        {
        }
    }

    /// <summary>
    /// Addresses one VM on one host: the host id from the base plus a VM Guid, both fixed at
    /// construction. The VM-level parameter types below build on it.
    /// </summary>
    [DataContract]
    public class VdsAndVmIDVDSParametersBase : VdsIdVDSCommandParametersBase
    {
        [DataMember]        
        private readonly Guid _vmId;

        public VdsAndVmIDVDSParametersBase(int vdsId, Guid vmId) : base(vdsId)
        {
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }
    }

    [DataContract]
    public class CreateVmVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        [DataMember]
        private readonly VM _vm;

        /// <summary>
        /// Reads vm.vm_guid before the body runs, so vm must not be null. Guid is a value type, so
        /// VmId keeps the id taken at construction and does not follow later changes to Vm.vm_guid.
        /// </summary>
        public CreateVmVDSCommandParameters(int vdsId, VM vm) : base(vdsId, vm.vm_guid)
        {
            _vm = vm;
        }

        public VM Vm
        {
            get { return _vm; }
        }
    }

    /// <summary>
    /// Stores Force, Gracefully and SecondsToWait exactly as given. The constructor makes no
    /// checks, so a zero or negative SecondsToWait is kept unchanged.
    /// </summary>
    [DataContract]
    public class DestroyVmVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        [DataMember]
        private readonly bool _force;
        [DataMember]
        private readonly bool _gracefully;
        [DataMember]
        private readonly int _secondsToWait;

        public DestroyVmVDSCommandParameters(
            int vdsId, Guid vmId, bool force, bool gracefully, int secondsToWait)
            : base(vdsId, vmId)
        {
            _force = force;
            _gracefully = gracefully;
            _secondsToWait = secondsToWait;
        }

        public bool Force
        {
            get { return _force; }
        }

        public int SecondsToWait
        {
            get { return _secondsToWait; }
        }

        public bool Gracefully
        {
            get { return _gracefully; }
        }
    }

    /// <summary>
    /// Holds two host ids: VdsId, inherited from the base, and TargetVdsID, a separate host given
    /// to the constructor. It also holds address, port, type, user, password and options strings,
    /// and the FenceActionType to apply.
    /// </summary>
    [DataContract]
    public class FenceVdsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        [DataMember]
        private readonly int _targetVdsId;
        [DataMember]
        private readonly string _ip;
        [DataMember]
        private readonly string _port;
        [DataMember]
        private readonly string _type; 
        [DataMember]
        private readonly string _user;
        [DataMember]
        private readonly string _password;
        /// <summary>
        /// The constructor always overwrites this String.Empty initializer, and deserialization
        /// skips initializers, so Options is null whenever null was passed or sent.
        /// </summary>
        [DataMember]
        private readonly string _options = String.Empty;
        [DataMember]
        private readonly FenceActionType _action;

        /// <summary>
        /// Stores every argument without null or format checks. The port stays a string and is not
        /// parsed.
        /// </summary>
        public FenceVdsVDSCommandParameters(
            int vdsId, int targetVdsId, string ip, string port, string type, string user, string password, string options, FenceActionType action)
            : base(vdsId)
        {
            _targetVdsId = targetVdsId;
            _ip = ip;
            _port = port;
            _type = type;
            _user = user;
            _password = password;
            _action = action;
            _options = options;
        }

        public int TargetVdsID
        {
            get { return _targetVdsId; }
        }
        public string Ip
        {
            get { return _ip; }
        }
        public string Port
        {
            get { return _port; }
        }
        public string Type
        {
            get { return _type; }
        }
        public string User
        {
            get { return _user; }
        }
        public string Password
        {
            get { return _password; }
        }
        public string Options
        {
            get { return _options; }
        }
        public FenceActionType Action
        {
            get { return _action; }
        }
    }

    /// <summary>
    /// Only the host and VM ids from the base; the type itself names the command.
    /// </summary>
    [DataContract]
    public class PauseVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public PauseVDSCommandParameters(int vdsId, Guid vmId)
            : base(vdsId, vmId)
        {
        }
    }

    /// <summary>
    /// HibernationVolHandle is an auto-property with a private setter and no DataMember attribute.
    /// It is set only by this constructor, and the data contract does not carry it.
    /// </summary>
    [DataContract]
    public class HibernateVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public HibernateVDSCommandParameters(int vdsId, Guid vmId, string hibernationVolHandle)
            : base(vdsId, vmId)
        {
            HibernationVolHandle = hibernationVolHandle;
        }

        public string HibernationVolHandle { get; private set; }
    }

    /// <summary>
    /// Like the pause parameters, it carries nothing beyond the host and VM ids.
    /// </summary>
    [DataContract]
    public class ResumeVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public ResumeVDSCommandParameters(int vdsId, Guid vmId) : base
            (vdsId, vmId)
        {
        }
    }
} 
