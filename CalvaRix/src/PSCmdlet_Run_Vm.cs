/*
 * Defines PowerShell cmdlets for a virtual machine's lifecycle: start, stop, shut down, suspend,
 * migrate, change or eject the CD, and create, restore or remove snapshots. Each cmdlet accepts a
 * VM either as a Guid (the "details" parameter set) or as a CLIVm object (the "object" set), and
 * its QProcessRecord first reduces both to VmId. It then builds the backend parameter object for
 * one action and runs it through the inherited RunAction. Most cmdlets write the VM with WriteVm
 * only when the result is non-null and succeeded, while Remove-Snapshot writes the merged
 * snapshot. Start-Vm also folds settings from a piped object into its request, and Remove-Snapshot
 * builds a per-disk snapshot map before choosing what to merge.
 */
using System;
using System.Management.Automation;
using System.Security.Principal;
using System.Linq;
using System.Collections.Generic;

using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

using UI.Common;
using VdcDAL;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;

using System.ServiceModel;

namespace CalvaRix
{
    /// <summary>
    /// Start-Vm turns the bound switches and optional settings into a RunVmParams request for the
    /// RunVm action. Private fields back the parameters so that some switches can be stored
    /// inverted and the display type can be held as a nullable enum, where null means no display
    /// was chosen.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Start, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Run_Vm : CLIVmCmdlet
    {
        /// <summary>
        /// Null until a display type is bound or copied from the VM object; while it is null, the
        /// request carries UseVnc as null.
        /// </summary>
        private Nullable<DisplayType> _DisplayType;
        /// <summary>
        /// Both flags are stored as "enabled", so the DisableHardwareAcceleration and AcpiDisable
        /// switches read and write their negation. When a switch is absent, the feature stays
        /// enabled.
        /// </summary>
        private Boolean _kvmEnable = true;
        private Boolean _acpiEnable = true;
        private CLIVm _vmObject;
        private Guid _vmId;
        private string _isoFileName;
        private Boolean _runAndPause = false;

        #region Cmdlet Parameters
        /// <summary>
        /// The Guid and CLIVm parameters share position 0 in different parameter sets, so the type
        /// of the bound value decides the set, and QProcessRecord branches on ParameterSetName.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(HelpMessage = "If specified, the vm shall not use hardware acceleration")]
        public SwitchParameter DisableHardwareAcceleration
        {
            get
            {
                return !_kvmEnable;
            }
            set
            {
                // Example: passing -DisableHardwareAcceleration sets value to true, which stores
                // _kvmEnable as false, and that later becomes param.KvmEnable = false.
                this._kvmEnable = !value;
            }
        }

        [Parameter(HelpMessage = "If specified, the vm shall run and pause")]
        public SwitchParameter RunAndPause
        {
            get
            {
                return this._runAndPause;
            }
            set
            {
                this._runAndPause = value;
            }
        }

        [Parameter(ValueFromPipelineByPropertyName = true, HelpMessage = "If specified, the VM will use either Spice or VNC, otherwise the default will be applied")]
        public string DisplayType
        {
            get
            {
                // When no display was chosen, ToString on the empty nullable returns an empty
                // string.
                return this._DisplayType.ToString();
            }
            set
            {
                // Converts and validates the text into a DisplayType. The result is stored as a
                // nullable so QProcessRecord can tell a chosen value from no choice.
                this._DisplayType = EnumManipulationProvider.ValidateAndRevertTranslation<DisplayType>(value, "DisplayType", "");
            }
        }

        [Parameter(HelpMessage = "If specified, the vm shall disable ACPI ")]
        public SwitchParameter AcpiDisable
        {
            get
            {
                return !_acpiEnable;
            }
            set
            {
                this._acpiEnable = !value;
            }
        }

        /// <summary>
        /// Nullable so QProcessRecord can keep a boot device the user gave and otherwise fall back
        /// to the object's default boot sequence.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        public Nullable<BootSequence> BootDevice { get; set; }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public string IsoFileName
        {
            get
            {
                return this._isoFileName;
            }
            set
            {
                this._isoFileName = value;
            }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public string FloppyPath { get; set; }

        [Parameter(HelpMessage = "If specified, the vm shall run on this Host", ValueFromPipelineByPropertyName = true)]
        public Nullable<int> DefaultHostId { get; set; }

        /// <summary>
        /// Nullable so that an omitted switch stays distinct from false; it reaches the request as
        /// a nullable bool.
        /// </summary>
        [Parameter(HelpMessage = "If specified, the vm shall run in stateless mode ")]
        public Nullable<SwitchParameter> RunAsStateless { get; set; }

        [Parameter(HelpMessage = "If specified, the vm shallinitialize sysprep ")]
        public SwitchParameter Reinitialize { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToStartVm";
        }

        /// <summary>
        /// Resolves the VM and its start options, builds the RunVm request, runs it and writes the
        /// VM on success. An unrecognised parameter set reports an error and returns before any
        /// action runs.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }

                case "object":
                {
                    // In this set, the object's settings fill the request. The host, ISO path,
                    // stateless flag, floppy path, hardware acceleration and ACPI values always
                    // replace any command-line values. The boot device, display type and
                    // run-and-pause setting come from the object only when they were not given.
                    VmId = VmObject.mVmStatic.vm_guid;
                    DefaultHostId = VmObject.DefaultHostId;
                    // Example: with no -BootDevice, the VM's DefaultBootSequence is used; when
                    // -BootDevice was given, its value is kept.
                    BootDevice = BootDevice == null ? VmObject.DefaultBootSequence : BootDevice.Value;
                    IsoFileName = VmObject.CdIsoPath;

                    if (!_DisplayType.HasValue)
                    {
                        // Assigns through the string setter, so the object's display type is
                        // converted and validated the same way as user input.
                        DisplayType = VmObject.DisplayType;
                    }

                    RunAsStateless = VmObject.Stateless;
                    FloppyPath = VmObject.FloppyPath;
                    _kvmEnable = VmObject.KvmEnabled;

                    // IsPresent is true only when the switch was actually supplied, so an explicit
                    // -RunAndPause takes precedence over the object's setting.
                    if (!RunAndPause.IsPresent)
                    {
                        RunAndPause = VmObject.RunAndPause;
                    }

                    _acpiEnable = VmObject.AcpiEnabled;
                    break;
                }

                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            VdcActionType type = VdcActionType.RunVm;
            RunVmParams param = new RunVmParams(VmId);
            // A null DefaultHostId leaves the destination host unset in the request.
            param.DestinationVdsId = DefaultHostId;
            param.FloppyPath = FloppyPath;
            param.Reinitialize = Reinitialize;
            param.BootSequence = BootDevice;
            param.DiskPath = IsoFileName;
            param.KvmEnable = _kvmEnable;
            param.RunAndPause = RunAndPause;
            // This is a three-way mapping: a vnc display gives true, any other chosen display
            // gives false, and no choice gives null. Example: an unset _DisplayType sends UseVnc =
            // null.
            param.UseVnc = _DisplayType.HasValue ? _DisplayType.Value == VdcDAL.DisplayType.vnc : (Nullable<bool>)null;
            param.AcpiEnable = _acpiEnable;
            param.Win2kHackEnable = null;
            param.ClientIp = null;
            // Lifted conversion: a present SwitchParameter becomes its bool value, and a missing
            // one stays null instead of becoming false.
            param.RunAsStateless = RunAsStateless == null ? null : (Nullable<bool>)RunAsStateless;

            VdcReturnValueBase res = RunAction(type, param);


            // A null or failed result writes nothing to the pipeline.
            if (res != null && res.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Stop-Vm resolves the VM id and runs StopVm with the NORMAL stop type, writing the VM when
    /// the action succeeds.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Stop, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Stop_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToStopVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }

                case "object":
                {
                    // Only the id is taken from the piped object; no other property of it affects
                    // the stop.
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }

                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            // The stop type is fixed here, and this cmdlet exposes no parameter to change it.
            VdcReturnValueBase res = RunAction(VdcActionType.StopVm, new StopVmParameters(VmId, StopVmTypeEnum.NORMAL));

            if (res != null && res.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Shutdown-Vm runs ShutdownVm with the VM id and the WaitBeforeShutdown flag, writing the VM
    /// on success.
    /// </summary>
    [Cmdlet("Shutdown", "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Shutdown_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        /// <summary>
        /// Defaults to true, so the switch reads as set even when the user omits it. Only an
        /// explicit -WaitBeforeShutdown:$false sends false.
        /// </summary>
        private bool _waitBeforeShutdown = true;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter WaitBeforeShutdown
        {
            get
            {
                return _waitBeforeShutdown;
            }
            set
            {
                _waitBeforeShutdown = value;
            }
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToShutdownVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }

                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }

                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            VdcReturnValueBase res = RunAction(VdcActionType.ShutdownVm, new ShutdownVmParameters(VmId, WaitBeforeShutdown));

            if (res != null && res.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Suspend-Vm sends the suspend request as the HibernateVm action, carrying only the VM id.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Suspend, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Pause_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToSuspendVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }

                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }

                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            VdcReturnValueBase res = RunAction(VdcActionType.HibernateVm, new HibernateVmParameters(VmId));

            if (res != null && res.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Migrate-Vm chooses between migrating to a named host and a migration that names no host,
    /// depending on whether DestHostId was set.
    /// </summary>
    [Cmdlet("Migrate", "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Migrate_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        /// <summary>
        /// -1 marks that no destination was given, because the int parameter cannot be null. An
        /// explicit -DestHostId -1 is therefore treated the same as omitting it.
        /// </summary>
        private int _destHostId = -1;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public int DestHostId
        {
            get
            {
                return _destHostId;
            }
            set
            {
                this._destHostId = value;
            }
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToMoveVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }

                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }

                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            // Example: -DestHostId 3 sends MigrateVmToServerParameters(VmId, 3). Omitting the
            // parameter sends base parameters that carry only the VM id.
            VdcReturnValueBase res;

            // Check if DestHostId was set
            if (DestHostId != -1)
            {
                res = RunAction(VdcActionType.MigrateVmToServer, new MigrateVmToServerParameters(VmId, DestHostId));
            }
            else
            {
                res = RunAction(VdcActionType.MigrateVm, new VmOperationParameterBase(VmId));
            }

            if (res != null && res.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Mount-Disk changes the VM's CD to the mandatory IsoFileName through the ChangeDisk action.
    /// </summary>
    [Cmdlet(VerbsData.Mount, "Disk", DefaultParameterSetName = "details")]
    public class PSCmdlet_ChangeCD_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        private string _isoFileName;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string IsoFileName
        {
            get
            {
                return this._isoFileName;
            }
            set
            {
                this._isoFileName = value;
            }
        }

        #endregion


        /// <summary>
        /// CLI Error ID
        /// </summary>
        /// <returns></returns>
        protected override string getErrorType()
        {
            return "UnableToMountDisk";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }
                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }
                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }

            // The action runs only if the validator accepts the id; a rejected id ends the record
            // without writing anything. The check reads the backing field, which holds the same
            // value as VmId.
            if (Validator.ValidateVmId(_vmId))
            {
                VdcReturnValueBase res = RunAction(VdcActionType.ChangeDisk,
                    new ChangeDiskCommandParameters(VmId, IsoFileName));

                if (res != null && res.Succeeded)
                {
                    WriteVm(VmId);
                }
            }
        }
    }


    /// <summary>
    /// Eject-CD reuses the ChangeDisk action used by Mount-Disk but sends an empty file name
    /// instead of an ISO path.
    /// </summary>
    [Cmdlet("Eject", "CD", DefaultParameterSetName = "details")]
    public class PSCmdlet_EjectCD_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }
        #endregion


        /// <summary>
        /// CLI Error ID
        /// </summary>
        /// <returns></returns>
        protected override string getErrorType()
        {
            return "UnableToEjectVmCD";
        }

        protected override void QProcessRecord()
        {
            // This local always holds String.Empty, and it is the file name sent with the
            // ChangeDisk request below.
            String _isoFileName = String.Empty;

            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }
                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }
                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }
            
            if (Validator.ValidateVmId(this.VmId))
            {
                VdcReturnValueBase res = RunAction(VdcActionType.ChangeDisk, new ChangeDiskCommandParameters(VmId, _isoFileName));

                if (res != null && res.Succeeded)
                {
                    WriteVm(VmId);
                }
            }
        }
    }

    /// <summary>
    /// Create-Snapshot refuses a VM that is up, paused or suspended, then requests snapshots of the
    /// VM's disks with the given description.
    /// </summary>
    [Cmdlet("Create", "Snapshot", DefaultParameterSetName = "details")]
    public class PSCmdlet_Create_Snapshot : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        /// <summary>
        /// Starts empty, so the request has a non-null description when the parameter is omitted.
        /// </summary>
        private string _description = string.Empty;

        #region Cmdlet Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        #endregion

        
        /// <summary>
        /// CLI Error ID
        /// </summary>
        /// <returns></returns>
        protected override string getErrorType()
        {
            return "UnableToBackupVm";
        }

        protected override void QProcessRecord()
        {
            VM vm;
            List<System.String> _newIdList = new List<string>();
            VdcQueryReturnValue res = new VdcQueryReturnValue();

            switch (ParameterSetName)
            {
                case "details":
                {
                    break;
                }
                case "object":
                {
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                }
                default:
                {
                    ThrowErrorInvalidParameterSet();
                    return;
                }
            }
            // The VM is loaded by id even in the object set, so the status check uses the VM that
            // GetVmById returns rather than the piped object.
            vm = GetVmById(VmId);

            // A VM that is up, paused or suspended only gets a warning, and the record ends
            // without running any action.
            if (VM.isStatusUpOrPausedOrSuspended(vm.status))
            {
                WriteWarning("Can't backup a running or suspended vm, please stop it before backup");
                return;
            }

            // gets all disks that are attached to VM
            res = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(VmId));

            // Disk mappings are collected only when the query succeeded and returned at least one
            // disk. Otherwise the snapshot request is still sent, with an empty DisksList.
            if (res != null && res.Succeeded && ((List<DiskImage>)res.ReturnValue).Count > 0)
            {
                List<DiskImage> _disksList = ((List<DiskImage>)res.ReturnValue);
                for (int i = 0; i < _disksList.Count; i++)
                {
                    // Each disk is named to the snapshot action by its internal drive mapping, not
                    // by its image id.
                    _newIdList.Add(_disksList[i].internal_drive_mapping);
                }
            }

            VdcReturnValueBase snapRes = RunAction(VdcActionType.CreateAllSnapshotsFromVm, 
                new CreateAllSnapshotsFromVmParameters(VmId, this.Description) { DisksList = _newIdList });

            if (snapRes != null && snapRes.Succeeded)
            {
                WriteVm(VmId);
            }
        }
    }

    /// <summary>
    /// Restore-Vm restores the VM to the snapshot given by VmSnapshotId through the
    /// RestoreAllSnapshots action and writes the VM on success.
    /// </summary>
    [Cmdlet(VerbsData.Restore, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Restore_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        private Guid _vmSnapshotId;
        #region Cmndlet Parameters

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmSnapshotId
        {
            get
            {
                return this._vmSnapshotId;
            }
            set
            {
                this._vmSnapshotId = value;
            }
        }

        #endregion

        /// <summary>
        /// CLI Error ID
        /// </summary>
        /// <returns></returns>
        protected override string getErrorType()
        {
            return "UnableToRestoreVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    {
                        VmId = VmObject.mVmStatic.vm_guid;
                        break;
                    }
                case "details":
                    {
                        // In this set the CLIVm is fetched by id, so both sets reach the
                        // validation below with VmObject filled in.
                        VmObject = GetCliVmById(VmId);
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }

            //If VmInstance was found, continue
            if (Validator.ValidateVmId(this.VmObject.mVmStatic.vm_guid))
            {
                // When the validator rejects the id, the record ends with nothing written. When it
                // accepts the id, the VM id and snapshot id are sent together in one request.
                VdcReturnValueBase res = RunAction(VdcActionType.RestoreAllSnapshots, new RestoreAllSnapshotsParameters(VmId, VmSnapshotId));

                if (res != null && res.Succeeded)
                {
                    WriteVm(VmId);
                }
            }
        }
    }

    /// <summary>
    /// Remove-Snapshot merges the chosen snapshot into its child on the first disk where both
    /// exist, and writes the source snapshot as a CLIImage when the merge succeeds.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "Snapshot", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Snapshot : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        private Guid _vmSnapshotId;
        /// <summary>
        /// Maps each of the VM's disk images to its snapshot list. FillSnaoshotsList replaces the
        /// map each time a merge is attempted, so no entries carry over from an earlier record.
        /// </summary>
        private IDictionary<DiskImage, IList<DiskImage>> VmDiskImages;
        #region Cmndlet Parameters

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get
            {
                return this._vmId;
            }
            set
            {
                this._vmId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get
            {
                return _vmObject;
            }
            set
            {
                _vmObject = value;
            }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmSnapshotId
        {
            get
            {
                return this._vmSnapshotId;
            }
            set
            {
                this._vmSnapshotId = value;
            }
        }

        #endregion

        /// <summary>
        /// CLI Error ID
        /// </summary>
        /// <returns></returns>
        protected override string getErrorType()
        {
            return "UnableToRemoveSnapshot";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    {
                        VmId = VmObject.mVmStatic.vm_guid;
                        break;
                    }
                case "details":
                    {
                        // Fetched by id in this set so that the disk-image check and
                        // FillSnaoshotsList below both have a VmObject to read.
                        VmObject = GetCliVmById(VmId);
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }
            // merge the chosen snapshot into its child snapshot
            if (VmObject.GetDiskImages() != null && Validator.ValidateVmSnapshot(VmId, VmSnapshotId, true))
            {
                // The map must be filled at this point, after VmObject is known in both sets,
                // because the loop below reads it.
                FillSnaoshotsList();
                foreach (DiskImage snapshot in VmDiskImages.Keys)
                {
                    // Snapshots are ordered oldest first by lastModified. A disk with fewer than
                    // two snapshots has no child to merge into, so it is skipped.
                    IOrderedEnumerable<DiskImage> sortedSnapshots = VmDiskImages[snapshot].OrderBy(a => a.lastModified);
                    if (sortedSnapshots.Count() >= 2)
                    {
                        // Picks the first snapshot on this disk that belongs to the requested VM
                        // snapshot; a disk without one is passed over.
                        DiskImage srcSnapshot = sortedSnapshots.OrderBy(a => a.lastModified).FirstOrDefault(a => a.vm_snapshot_id == VmSnapshotId);
                        if (srcSnapshot != null)
                        {
                            // The child is the snapshot whose ParentId equals the source's image
                            // id. Example: a chain of A, then B with parent A, then C with parent
                            // B, where VmSnapshotId matches A, gives source A and destination B,
                            // so A is merged into B.
                            DiskImage dstSnapshot = sortedSnapshots.FirstOrDefault(a => a.ParentId == srcSnapshot.image_guid);
                            if (dstSnapshot != null)
                            {
                                // The CLIImage is built from the source before the merge runs, so
                                // the written object describes the source snapshot as it was read.
                                CLIImage resultingSnapshot = new CLIImage(srcSnapshot);
                                VdcReturnValueBase actionResult = RunAction(VdcActionType.MergeSnapshot,
                                    new MergeSnapshotParamenters(srcSnapshot.vm_snapshot_id.GetValueOrDefault(), dstSnapshot.vm_snapshot_id.GetValueOrDefault(), VmId));

                                if (actionResult != null && actionResult.Succeeded)
                                {
                                    WriteObject(resultingSnapshot);
                                }
                                // Leaves the loop after the first disk where both a source and a
                                // child were found, whether or not the merge succeeded. Later
                                // disks are not merged in this call.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached when the VM has no disk image list or when the snapshot validation
                // fails. ThrowError reports it in the ObjectNotFound category.
                ThrowError(String.Format("Cannot find any disk image on Vm with id {0}.", VmId), ErrorCategory.ObjectNotFound);
            }
        }

        /// <summary>
        /// Builds a fresh map from each of VmObject's disk images, converted to the DAL DiskImage
        /// form, to that disk's snapshot list, and replaces VmDiskImages with it.
        /// </summary>
        private void FillSnaoshotsList()
        {
            Guid prevId = Guid.Empty;
            VmDiskImages = new Dictionary<DiskImage, IList<DiskImage>>();
            foreach (DiskImage _diskImage in VmObject.GetDiskImages().Select(a=> a.ToVdcDallDiskImage()))
            {
                // Each lookup combines the VM id with the disk's internal drive mapping to fetch
                // that disk's snapshots.
                VmDiskImages.Add(_diskImage, DataProvider.GetSnapshotList(VmId, _diskImage.internal_drive_mapping, out prevId));
            }
        }

    }
}
