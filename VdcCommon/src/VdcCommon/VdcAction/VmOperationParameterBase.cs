/*
 * Parameter objects for single-VM operations, all built on VmOperationParameterBase, which carries
 * the target VM id. Each subclass passes the id to the base constructor and then stores its own
 * operation data. Most of that data sits in readonly fields behind getter-only properties, so once
 * built the object keeps the values it was given. Where a private field is marked DataMember and
 * its property is not, the field name is the data-contract member name. RunVmParams is the widest:
 * one constructor sets every run option, and the short constructors chain to RunVmParams(Guid) for
 * defaults and then change a single value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using VdcCommon.Users;


namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class VmOperationParameterBase : VdcActionParametersBase
    {
        /// <summary>
        /// This field, not VmId, is the serialized member, so its name is the contract member name.
        /// </summary>
        [DataMember]
        private Guid _vmId;

        /// <summary>
        /// Leaves VmId as Guid.Empty until the setter is used.
        /// </summary>
        public VmOperationParameterBase()
        {
        }

        public VmOperationParameterBase(Guid vmId)
        {
            _vmId = vmId;   
        }

        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }
    }

    [Serializable]
    [DataContract]
    public class RemoveVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// Force has a private setter, so in this class only this constructor assigns it.
        /// </summary>
        public RemoveVmParameters(Guid vmId, bool force)
            : base(vmId)
        {
            Force = force;
        }

        [DataMember]
        public bool Force { get; private set; }
    }

    [Serializable]
    [DataContract]
    public class RemoveAllVmImagesParameters : VmOperationParameterBase
    {
        /// <summary>
        /// The list reference is stored as passed, so later changes the caller makes to that list
        /// show up in these parameters. ForceDelete starts false and can only be turned on through
        /// its setter.
        /// </summary>
        public RemoveAllVmImagesParameters(Guid vmId, List<VdcDAL.DiskImage> images)
            : base(vmId)
        {
            Images = images;
            ForceDelete = false;
        }

        [DataMember]
        public List<VdcDAL.DiskImage> Images;

        [DataMember]
        public bool ForceDelete { get; set; }

    }

    [Serializable]
    [DataContract]
    public class RemoveVmFromImportExportParamenters : RemoveVmParameters
    {
        /// <summary>
        /// Passes vm.vm_guid and force = false to the base, so a null vm throws before any field is
        /// set. The whole VM object is kept besides its id.
        /// </summary>
        public RemoveVmFromImportExportParamenters(VdcDAL.VM vm, Guid storageDomainId, Guid storagePoolId)
            : base(vm.vm_guid, false)
        {
            _vm = vm;
            StorageDomainId = storageDomainId;
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        private readonly VdcDAL.VM _vm;
        public VdcDAL.VM Vm
        {
            get { return _vm; }
        }

        [DataMember]
        public Guid StorageDomainId { get; set; }

        [DataMember]
        public Guid StoragePoolId { get; set; }
    }

	[DataContract]
	public class MigrateVmToServerParameters: VmOperationParameterBase
	{
        /// <summary>
        /// The serverId argument is stored as _vdsId and read back through VdsId.
        /// </summary>
        public MigrateVmToServerParameters(Guid vmId, int serverId)
			:base(vmId)
		{
			_vdsId = serverId;
		}

        [DataMember]
        private readonly int _vdsId;
        public int VdsId
		{
			get { return _vdsId; }
		}
	}

    [Serializable]
    [DataContract]
    public class CreateAllSnapshotsFromVmParameters : VmOperationParameterBase
    {
        public CreateAllSnapshotsFromVmParameters(Guid vmId, string description)
            : base(vmId)
        {
            _description = description;
        }

        /// <summary>
        /// Starts as an empty list, so DisksList returns a usable list unless a caller assigns
        /// null. This public field and DisksList are two ways to reach the same list.
        /// </summary>
        [DataMember]
        public List<string> _disksList = new List<string>();

        [DataMember]
        private readonly string _description;
        public string Description
        {
            get { return _description; }
        }

        public List<string> DisksList
        {
            get { return _disksList; }
            set { _disksList = value; }
        }
    }

    [Serializable]
    [DataContract]
    public class TryBackToAllSnapshotsOfVmParameters : VmOperationParameterBase
    {
        public TryBackToAllSnapshotsOfVmParameters(Guid vmId, Guid dstSnapshotId)
            : base(vmId)
        {
            _dstSnapshotId = dstSnapshotId;
        }

        [DataMember]
        private readonly Guid _dstSnapshotId;
        public Guid DstSnapshotId
        {
            get { return _dstSnapshotId; }
        }
    }

    [Serializable]
    [DataContract]
    public class RestoreAllSnapshotsParameters : TryBackToAllSnapshotsOfVmParameters
    {
        /// <summary>
        /// Only forwards to the base. ImagesList stays null until a caller sets it.
        /// </summary>
        public RestoreAllSnapshotsParameters(Guid vmId, Guid dstSnapshotId)
            : base(vmId, dstSnapshotId)
        {
        }

        /// <summary>
        /// Set by no constructor; callers fill it after construction.
        /// </summary>
        [DataMember]
        public List<VdcDAL.DiskImage> ImagesList {get;set;}
    }

    [Serializable]
    [DataContract]
    public class StopVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// Unlike most classes here, the stop type can be changed after construction through
        /// StopVmType.
        /// </summary>
        public StopVmParameters(Guid vmID, StopVmTypeEnum stopVmType)
			: base(vmID)
		{
            _stopVmType = stopVmType;
		}

        #region Properties

        [DataMember]
        private StopVmTypeEnum _stopVmType;

        public StopVmTypeEnum StopVmType
        {
            get { return _stopVmType; }
            set { _stopVmType = value; }
        }

        #endregion Properties

    }

    [Serializable]
    [DataContract]
    public class ShutdownVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// The parameterless form defaults WaitBeforeShutdown to true and leaves VmId as
        /// Guid.Empty.
        /// </summary>
        public ShutdownVmParameters()
            : base()
        {
            _waitBeforeShutdown = true;
        }

        public ShutdownVmParameters(Guid vmID, bool waitBeforeShutdown)
            : base(vmID)
        {
            _waitBeforeShutdown = waitBeforeShutdown;
        }

        #region Properties

        [DataMember]
        private bool _waitBeforeShutdown;

        public bool WaitBeforeShutdown
        {
            get { return _waitBeforeShutdown; }
            set { _waitBeforeShutdown = value; }
        }


        #endregion Properties

    }

    [Serializable]
    [DataContract]
    public class RunVmParams : VmOperationParameterBase, INotifyPropertyChanged
    {
        #region Constructors
        /// <summary>
        /// Writes the fields directly, so Win2kHackEnable raises no PropertyChanged here. Because
        /// the bool arguments fill nullable fields, UseVnc may be null but Win2kHackEnable and
        /// RunAsStateless always get a value. DestinationVdsId, FloppyPath, RequestingUser and
        /// Reinitialize are left at null or false.
        /// </summary>
        public RunVmParams(VdcDAL.BootSequence bootSequence, Guid vmId, string diskPath, bool kvmEnable, bool runAndPause, bool? useVnc, bool acpiEnable, bool win2kHackEnable, string clientIp, bool runAsStateless)
            : base(vmId)
        {
            _internal = false;
            _bootSequence = bootSequence;
            _diskPath = diskPath;
            _kvmEnable = kvmEnable;
            _runAndPause = runAndPause;
            _useVnc = useVnc;
            _acpiEnable = acpiEnable;
            _win2kHackEnable = win2kHackEnable;
            ClientIp = clientIp;
            RunAsStateless = runAsStateless;
        }

        /// <summary>
        /// Defaults shared by the short constructors: KvmEnable and AcpiEnable are true, DiskPath
        /// is an empty string, and RunAndPause is false. BootSequence, UseVnc, Win2kHackEnable,
        /// RunAsStateless, ClientIp and DestinationVdsId stay null.
        /// </summary>
        public RunVmParams(Guid vmId)
            : base(vmId)
        {
            this._internal = false;
            this._diskPath = string.Empty;
            _kvmEnable = true;
            _acpiEnable = true;
        }

        /// <summary>
        /// Chains to RunVmParams(Guid) first, so the defaults are in place before ClientIp is set.
        /// A null second argument resolves to this overload, because the bool and int overloads
        /// cannot take null.
        /// </summary>
        public RunVmParams(Guid vmId, string clientIp)
            : this(vmId)
        {
            ClientIp = clientIp;   
        }
        /// <summary>
        /// The default from RunVmParams(Guid) is false; this overload overwrites it with
        /// isInternal.
        /// </summary>
        public RunVmParams(Guid vmId, bool isInternal)
            : this(vmId)
        {
            _internal = isInternal;
        }

        /// <summary>
        /// For example, RunVmParams(id, 5) gives DestinationVdsId 5 while KvmEnable and AcpiEnable
        /// stay true from the chained constructor.
        /// </summary>
        public RunVmParams(Guid vmId, int powerClientId)
            : this(vmId)
        {
            _destinationVdsId = powerClientId;
        }

        #endregion

        #region Fields

        /// <summary>
        /// These private fields are the serialized members; the properties that wrap them carry no
        /// DataMember.
        /// </summary>
        [DataMember]
        private VdcDAL.BootSequence? _bootSequence;
        [DataMember]
        private string _diskPath;
        [DataMember]
        private bool _kvmEnable;
        [DataMember]
        private bool _runAndPause;
        [DataMember]
        private bool? _useVnc;
        [DataMember]
        private bool _acpiEnable;
        [DataMember]
        private bool? _win2kHackEnable;
        [DataMember]
        private bool _internal;
        [DataMember]
        private int? _destinationVdsId;

        #endregion

        #region Properties

        public int? DestinationVdsId
        {
            get { return this._destinationVdsId; }
            set { this._destinationVdsId = value; }
        }

        public bool IsInternal
        {
            get { return this._internal; }
            set { this._internal = value; }
        }

        public VdcDAL.BootSequence? BootSequence
        {
            get { return this._bootSequence; }
            set { this._bootSequence = value; }
        }

        [DataMember]
        public string FloppyPath { get; set; }

        public string DiskPath
        {
            get { return this._diskPath; }
            set { this._diskPath = value; }
        }

        public bool KvmEnable
        {
            get { return this._kvmEnable; }
            set { this._kvmEnable = value; }
        }

        public bool RunAndPause
        {
            get { return this._runAndPause; }
            set { this._runAndPause = value; }
        }

        public bool? UseVnc
        {
            get { return this._useVnc; }
            set { this._useVnc = value; }
        }

        public bool AcpiEnable
        {
            get { return this._acpiEnable; }
            set { this._acpiEnable = value; }
        }

        /// <summary>
        /// This is the only property in the class that raises PropertyChanged. It raises the event
        /// on every set, even when the value does not change.
        /// </summary>
        public bool? Win2kHackEnable
        {
            get { return this._win2kHackEnable; }
            set
            {
                this._win2kHackEnable = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Win2kHackEnable"));
            }
        }

        [DataMember]
        public string ClientIp { get; set; }

        /// <summary>
        /// Set by no constructor; stays null unless a caller assigns it.
        /// </summary>
        [DataMember]
        public VdcUser RequestingUser { get; set; }

        [DataMember]
        public bool Reinitialize { get; set; }

        /// <summary>
        /// Null when built through any of the short constructors; the full constructor always sets
        /// it to true or false.
        /// </summary>
        [DataMember]
        public bool? RunAsStateless { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event with this object as sender; does nothing when nobody has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #endregion
    }

    [DataContract]
    public class LogoffVmParameters : VmOperationParameterBase
    {
        public LogoffVmParameters(Guid vmId, bool force)
			:base(vmId)
		{
			// Stored once here; Force has no setter.
			_force = force;
        }

        #region Properties
        [DataMember]
        private readonly bool _force;
        public bool Force
        {
            get { return _force; }
        }
        #endregion Properties
    }

    [DataContract]
    public class ChangeDiskCommandParameters : VmOperationParameterBase
    {
        public ChangeDiskCommandParameters(Guid vmId, string cdImagePath)
			:base(vmId)
		{
			// The path is stored as given, with no check for null or empty.
			_cdImagePath = cdImagePath;
		}

        [DataMember]
        private readonly string _cdImagePath;
		public string CdImagePath
		{
			get { return _cdImagePath; }
		}
	}

    [DataContract]
    public class MonitorCommandParameters : VmOperationParameterBase
    {
        public MonitorCommandParameters(Guid vmId, string command)
			:base(vmId)
		{
			// The command string is passed through unchanged.
			_command = command;
		}

        [DataMember]
        private readonly string _command;
        public string Command
		{
			get { return _command; }
		}

	}

    [DataContract]
    public class SetVmTicketParameters : VmOperationParameterBase
    {
        public SetVmTicketParameters(Guid vmId, string ticket, int validTime)
			:base(vmId)
		{
			_ticket = ticket;
            _validTime = validTime;
		}
        /// <summary>
        /// Chains to the three-argument constructor, then sets the client IP and writes ticket and
        /// validTime again with the same values. Built through the three-argument form, ClientIp
        /// stays null.
        /// </summary>
        public SetVmTicketParameters(Guid vmId, string ticket, int validTime, string clientIp)
            : this(vmId, ticket, validTime)
        {
            this._clientIp = clientIp;
            this._ticket = ticket;
            this._validTime = validTime;
        }
        [DataMember]
        private readonly string _ticket;
        /// <summary>
        /// A validity period kept as a plain int; no range is checked, so zero or negative values
        /// pass through.
        /// </summary>
        [DataMember]
        private readonly int _validTime;
        [DataMember]
        private readonly string _clientIp;

        public string Ticket
		{
			get { return _ticket; }
		}

        public int ValidTime
        {
            get { return _validTime; }
        }

        public string ClientIp
        {
            get { return _clientIp; }
        }
    }

    [DataContract]
    public class ExportVmParameters : VmOperationParameterBase
    {
        public ExportVmParameters(Guid vmId, bool collapse, bool includeTemplate, bool force, string path)
            : base(vmId)
        {
            Collapse = collapse;
            IncludeTemplate = includeTemplate;
            Force = force;
            Path = path;
        }

        /// <summary>
        /// Short form that sets Collapse = false, IncludeTemplate = true and Force = false before
        /// storing the path.
        /// </summary>
        public ExportVmParameters(Guid vmId, string path)
            : this(vmId, false, true, false, path)
        {
        }

        [DataMember]
        public bool Collapse { get; set; }

        [DataMember]
        public bool IncludeTemplate { get; set; }

        [DataMember]
        public bool Force { get; set; }

        [DataMember]
        public string Path { get; set; }

    }

    [DataContract]
    public class SetDedicatedVmParameters : VmOperationParameterBase
    {
        /// <summary>
        /// The vdsId argument is stored as given; only VdsId reads it back.
        /// </summary>
        public SetDedicatedVmParameters(Guid vmId, int vdsId)
			:base(vmId)
		{
			_vdsId = vdsId;
		}

        [DataMember]
        private readonly int _vdsId;
        public int VdsId
		{
			get { return _vdsId; }
		}
    }


}
