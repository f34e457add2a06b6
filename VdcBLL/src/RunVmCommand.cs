/*
 * Starts or resumes a virtual machine as a backend command. The constructor copies run parameters
 * onto the loaded VM and builds a host selector. CanDoAction runs the static CanRunVm checks.
 * ExecuteVmCommand then does one of three things: it resumes a paused VM on its current host,
 * takes a snapshot first for a stateless run, or picks a host, attaches CD media and sends a
 * create request. While a create or resume request is outstanding, a per-host counter in the
 * shared _vds_pending_vm_count dictionary is raised and lowered under a lock. A failed create
 * queues a rerun on the thread pool. For stateless runs, EndSuccessfully finishes the snapshot and
 * runs the same parameters again as a plain run, while EndWithFailure removes the stateless image
 * mappings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    class RunVmCommand : RunVmCommandBase
    {
        /// <summary>
        /// First character of the CD boot sequence name. Characters of a VM's boot sequence string
        /// are compared against it to detect CD boot.
        /// </summary>
        static readonly char cd = BootSequence.D.ToString()[0];
        static readonly char hardDisk = BootSequence.C.ToString()[0];
        /// <summary>
        /// A boot sequence string containing this character requests network boot, and CanRunVm
        /// then requires at least one network interface.
        /// </summary>
        private const char NETWORK_BOOT_SEQUENCE_CHAR = 'N';
        /// <summary>
        /// Read from configuration when the command is constructed. GuestToolsVersionTreatment
        /// appends the cluster and tools versions, e.g. cluster 2.2 and tools 3 give prefix +
        /// "2.2_3.iso".
        /// </summary>
        private readonly string GuestToolsSetupIsoPrefix = Config.GetValue<string>(ConfigValues.GuestToolsSetupIsoPrefix);
        private const string MAX_CONCURRENTLY_RUNNING_DESKTOPS = "MaxConcurrentlyRunningDesktops";
        /// <summary>
        /// Requested CD path after conversion with the VM's storage pool id. It stays empty when no
        /// disk path was passed, and InitVm copies it onto the VM. A non-empty value also keeps
        /// GuestToolsVersionTreatment from replacing the CD.
        /// </summary>
        private string _cdImagePath = string.Empty;
        /// <summary>
        /// Requested floppy path after the same conversion; InitVm copies it onto the VM.
        /// </summary>
        private string _floppyImagePath = string.Empty;

        /// <summary>
        /// Set only by ResumeVm, so AuditLogTypeValue reports resume entries instead of run
        /// entries.
        /// </summary>
        private bool mResume;
        /// <summary>
        /// Set by SetIsVmRunningStateless at end-action time; true when at least one stateless
        /// image mapping exists for this VM.
        /// </summary>
        private bool _isVmRunningStateless;

        /// <summary>
        /// VmId and EntityId are taken from the parameters before InitRunVmCommand, which reads Vm
        /// and DestinationVds.
        /// </summary>
        internal RunVmCommand(RunVmParams runVmParams)
            : base(runVmParams)
        {
            VmId = runVmParams.VmId;
            Parameters.EntityId = runVmParams.VmId;
            InitRunVmCommand();
        }

        protected RunVmParams RunVmParameters
        {
            get { return (RunVmParams)Parameters; }
        }

        /// <summary>
        /// Converts the requested CD and floppy paths using the VM's storage pool id. It then
        /// builds a VdsSelector that prefers DestinationVds and fixes the boot sequence: the
        /// requested one, or the VM default when none was passed.
        /// </summary>
        private void InitRunVmCommand()
        {
            if (!string.IsNullOrEmpty(RunVmParameters.DiskPath))
                _cdImagePath = ImagesHandler.cdPathWindowsToLinux(RunVmParameters.DiskPath, Vm.storage_pool_id);

            if (!string.IsNullOrEmpty(RunVmParameters.FloppyPath))
                _floppyImagePath = ImagesHandler.cdPathWindowsToLinux(RunVmParameters.FloppyPath, Vm.storage_pool_id);

            // first of all set run_on_vds to db
            if (Vm != null)
            {
                // A null destination id leaves the host choice entirely to the selector.
                VdsSelector = new VdsSelector(Vm, DestinationVds != null ? (int?)DestinationVds.vds_id : null, true);

                Vm.boot_sequence = RunVmParameters.BootSequence ?? Vm.default_boot_sequence;
            }
        }

        protected override VDS DestinationVds
        {
            get
            {
                // Loaded lazily. An explicit DestinationVdsId wins over the VM's dedicated host;
                // when both are null the property stays null and is looked up again on the next
                // access.
                if (_destinationVds == null)
                {
                    int? vdsId = RunVmParameters.DestinationVdsId ??
                                 Vm.dedicated_vm_for_vds;
                    if (vdsId != null)
                    {
                        _destinationVds = DbFacade.Instance.GetVdsByVdsId(vdsId.Value);
                    }
                }
                return _destinationVds;
            }
        }

        /// <summary>
        /// Resumes a paused VM on the host it already runs on instead of selecting a new one. The
        /// pending counter for that host is raised around the asynchronous Resume request and
        /// lowered in finally, so it is restored even if the call throws. When Vds is null, nothing
        /// is sent, the VM's current status becomes the result and Succeeded is left untouched.
        /// </summary>
        private void ResumeVm()
        {
            mResume = true;
            // Requires run_on_vds to be set, since Nullable.Value throws InvalidOperationException
            // otherwise.
            VdsId = Vm.run_on_vds.Value;
            if (Vds != null)
            {
                try
                {
                    IncrementVdsPendingVmsCount();
                    VDSReturnValue returnValue = Backend.Instance.ResourceManager.RunAsyncVdsCommand
                        (VDSCommandType.Resume, new ResumeVDSCommandParameters(VdsId, Vm.vm_guid), this);
                    ActionReturnValue = returnValue.ReturnValue;
                    Succeeded = returnValue.Succeeded;
                }
                finally
                {
                    DecrementVdsPendingVmsCount();
                }
            }
            else
            {
                ActionReturnValue = Vm.status;
            }
        }

        /// <summary>
        /// Selects a host, attaches CD media and sends CreateVm, counting the request as pending on
        /// the chosen host until it returns. A returned status that is up or RebootInProgress
        /// counts as success. Any other status is turned into Succeeded = true with command logging
        /// off, and Rerun is queued. When no host is found, FailedToRunVm is called and nothing is
        /// retried.
        /// </summary>
        protected void RunVm()
        {
            VMStatus status;

            // Result kept if no host is selected.
            ActionReturnValue = VMStatus.Down;
            if (GetVdsToRunOn())
            {
                try
                {
                    IncrementVdsPendingVmsCount();
                    AttachCd();
                    status = CreateVm();
                }
                finally
                {
                    DecrementVdsPendingVmsCount();
                }

                ActionReturnValue = status;
                Succeeded = VM.isStatusUp(status)
                            || status == VMStatus.RebootInProgress;

                if (!Succeeded)
                {
                    QLogger.Instance.InfoFormat("Failed to run desktop {0}, rerun", Vm.vm_name);
                    CommandShouldBeLogged = false;
                    Succeeded = true;
                    // Rerun runs on a thread-pool thread, possibly after this command has already
                    // finished.
                    ThreadPool.QueueUserWorkItem((a) => Rerun());
                }
            }
            else
            {
                FailedToRunVm();
                Succeeded = false;
                // Clearing _isRerun makes AuditLogTypeValue report USER_FAILED_RUN_VM rather than
                // SYSTEM_RERUN_VM for this failure.
                _isRerun = false;
            }
        }

        /// <summary>
        /// Run vm
        /// </summary>
        protected override void ExecuteVmCommand()
        {
            ActionReturnValue = VMStatus.Down;
            // Order of choice: a paused VM is resumed. Otherwise, a first attempt with
            // RunAsStateless true on a VM that is not suspended takes a snapshot first. Everything
            // else, including every rerun, goes straight to RunVm. When InitVm returns false for a
            // locked or illegal image, it has already stored that status as the result.
            if (InitVm())
            {
                if (Vm.status == VMStatus.Paused)
                {
                    ResumeVm();
                }
                else
                {
                    if (!_isRerun)
                    {
                        // RunAsStateless was filled in by InitVm from the VM default when it was
                        // not passed. A stateless run does not call RunVm here; the run happens in
                        // EndSuccessfully once the snapshot action ends.
                        if (RunVmParameters.RunAsStateless != null && RunVmParameters.RunAsStateless.Value
                            && Vm.status != VMStatus.Suspended)
                        {
                            StatelessVmTreatment();
                        }
                        else
                        {
                            RunVm();
                        }
                    }
                    else
                    {
                        RunVm();
                    }
                }
            }
            else
            {
                ActionReturnValue = Vm.status;
            }
        }

        /// <summary>
        /// When the pool has an active ISO domain and no CD path was requested, the VM's ISO path
        /// is used, possibly replaced by a guest tools ISO, and then converted to a host path.
        /// Without an active ISO domain, a VM that has an ISO path gets an empty CD path, which
        /// also drops any requested CD, and an error is logged.
        /// </summary>
        private void AttachCd()
        {
            var templateOrPoolId = Vm.storage_pool_id;
            bool attachIsoToVm = FindActiveISODomain(templateOrPoolId);
            if (attachIsoToVm)
            {
                if (string.IsNullOrEmpty(Vm.CdPath))
                {
                    Vm.CdPath = Vm.iso_path;
                    GuestToolsVersionTreatment();
                    //guest 2.2 or higher: if we eject cd and then close session, boot sequence in Vm.Statistics will change to HD
                    // (as was set in vds properties) so wee need to check boot_sequence of the vm
                    if (Vm.boot_sequence.ToString().Contains(RunVmCommand.cd))
                    {
                        // Overrides any guest tools ISO chosen just above, so a boot sequence that
                        // includes CD gets the VM's own ISO.
                        Vm.CdPath = Vm.iso_path; // reinsert iso
                    }
                    Vm.CdPath = ImagesHandler.cdPathWindowsToLinux(Vm.CdPath, Vm.storage_pool_id);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Vm.iso_path))
                {
                    Vm.CdPath = string.Empty;
                    QLogger.Instance.Error("Cannot attach CD without active ISO domain");
                }
            }
        }

        /// <summary>
        /// Records each current disk image in the stateless image map, then runs
        /// CreateAllSnapshotsFromVm as a child action. Its parameters are kept in ImagesParameters
        /// so EndSuccessfully and EndWithFailure can end it through ImagesParameters[0]. Its task
        /// ids join this command's list, and disks are reloaded from the database after the call.
        /// If mappings already exist, nothing is created and Succeeded is not set here.
        /// </summary>
        private void StatelessVmTreatment()
        {
            // The map also serves as the stateless marker, because SetIsVmRunningStateless later
            // treats any entry as a stateless run.
            if (DbFacade.Instance.GetStatelessVmImageMapByVmId(Vm.vm_guid).Count == 0)  // no snapshot was created
            {
                foreach (DiskImage image in Vm.DiskMap.Values)
                {
                    DbFacade.Instance.AddStatelessVmImageMap(new stateless_vm_image_map(image.image_guid, image.internal_drive_mapping, Vm.vm_guid));
                }

                QLogger.Instance.DebugFormat("VdcBll.RunVmCommand.RunVmAsStateless - Creating snapshot for stateless vm {0} - {1}", Vm.vm_name, Vm.vm_guid);
                CreateAllSnapshotsFromVmParameters tempVar = new CreateAllSnapshotsFromVmParameters(Vm.vm_guid, "") { ShouldBeLogged = false, ParentCommand = VdcActionType.RunVm, EntityId = Parameters.EntityId};
                VdcReturnValueBase createAllSnapshotsReturn = Backend.Instance.RunAction(VdcActionType.CreateAllSnapshotsFromVm, tempVar);
                Parameters.ImagesParameters.Add(tempVar);
                Succeeded = createAllSnapshotsReturn.Succeeded;
                ReturnValue.TaskIdList.AddRange(createAllSnapshotsReturn.InternalTaskIdList);

                VmHandler.updateDisksFromDb(Vm);
            }
            else
            {
                QLogger.Instance.ErrorFormat("RunVmAsStateless - {0} - found existing vm images in stateless_vm_image_map table - skipped creating snapshots.", Vm.vm_name);
            }
        }

        /// <summary>
        /// Pairs with IncrementVdsPendingVmsCount for the same VdsId, which creates the entry this
        /// method expects to find. Locking the shared dictionary keeps the read-modify-write atomic
        /// across concurrent commands.
        /// </summary>
        private void DecrementVdsPendingVmsCount()
        {
            lock (_vds_pending_vm_count)
            {
                _vds_pending_vm_count[VdsId] = _vds_pending_vm_count[VdsId] - 1;
            }
        }

        /// <summary>
        /// Creates the entry at zero for a host seen for the first time, then adds one. For
        /// example, a first run on host 5 leaves [5] = 1, and the decrement in the caller's finally
        /// block brings it back to 0.
        /// </summary>
        private void IncrementVdsPendingVmsCount()
        {
            lock (_vds_pending_vm_count)
            {
                if (!_vds_pending_vm_count.ContainsKey(VdsId))
                {
                    _vds_pending_vm_count[VdsId] = 0;
                }
                _vds_pending_vm_count[VdsId] = _vds_pending_vm_count[VdsId] + 1;
            }
        }

        /// <summary>
        /// Sends CreateVm to the host in VdsId and casts the returned value to the VMStatus that
        /// RunVm judges for success. Virtual, so subclasses can replace the create request.
        /// </summary>
        protected virtual VMStatus CreateVm()
        {
            return (VMStatus)Backend.Instance.ResourceManager.RunAsyncVdsCommand
                    (VDSCommandType.CreateVm, new CreateVmVDSCommandParameters(VdsId, Vm), this).ReturnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // During execution the checks run in this order: resume outcome, internal runs
                // (system entries), failure (user failure or system rerun), a status other than Up
                // (waiting to launch), and finally whether an automatic host choice ended up away
                // from the dedicated host.
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        if (mResume)
                        {
                            // This was a resume operation , hence different notification needs to be sent
                            if (!Succeeded)
                            {
                                return AuditLogType.USER_FAILED_RESUME_VM;
                            }
                            return AuditLogType.USER_RESUME_VM;
                        }
                        if (RunVmParameters != null)
                        {
                            if (RunVmParameters.IsInternal)
                            {
                                if (!Succeeded)
                                {
                                    return AuditLogType.SYSTEM_FAILED_RUN_VM;
                                }
                                return AuditLogType.SYSTEM_RUN_VM;
                            }
                        }
                        if (!Succeeded)
                        {
                            if (!_isRerun)
                            {
                                return AuditLogType.USER_FAILED_RUN_VM;
                            }
                            return AuditLogType.SYSTEM_RERUN_VM;
                        }
                        // A status counted as success but not Up, such as RebootInProgress, leads
                        // here. A stateless first run also arrives here with the Down status set
                        // in ExecuteVmCommand, and its snapshot task ids give
                        // USER_RUN_VM_AND_WAIT_FOR_LAUNCH.
                        if ((VMStatus)ActionReturnValue != VMStatus.Up)
                        {
                            if (!_isRerun)
                            {
                                if (TaskIdList.Count > 0)
                                {
                                    return AuditLogType.USER_RUN_VM_AND_WAIT_FOR_LAUNCH;
                                }
                                return AuditLogType.USER_RUN_VM_WAIT_TO_LAUNCH;
                            }
                            return AuditLogType.SYSTEM_RUN_VM;
                        }

                        // check if we started on other vds as requested or vds not set in run
                        if ((RunVmParameters != null &&
                             RunVmParameters.DestinationVdsId == null &&
                             Vm.dedicated_vm_for_vds != null) &&
                             Vm.run_on_vds.Value != Vm.dedicated_vm_for_vds.Value)
                        {
                            // Example: dedicated host 3, no destination passed, and the VM running
                            // on host 7 gives this entry.
                            return AuditLogType.USER_RUN_VM_ON_START_EXPLICIT_VDS_NOT_STARTED;
                        }
                        return AuditLogType.USER_RUN_VM;
                    // In both end states, only stateless runs produce a specific entry; other runs
                    // return UNASSIGNED.
                    case CommandActionState.END_SUCCESS:
                        // Succeeded is false here when the second RunVm started by EndSuccessfully
                        // did not succeed.
                        if (_isVmRunningStateless && !Succeeded)
                        {
                            return AuditLogType.USER_RUN_VM_AS_STATELESS_SNAPSHOT_DOES_NOT_EXIST;
                        }
                        return AuditLogType.UNASSIGNED;
                    case CommandActionState.END_FAILURE:
                        if (_isVmRunningStateless)
                        {
                            return AuditLogType.USER_RUN_VM_AS_STATELESS_SNAPSHOT_DOES_NOT_EXIST;
                        }
                        return AuditLogType.UNASSIGNED;
                    default:
                        return AuditLogType.UNASSIGNED;
                }
            }
        }

        /// <summary>
        /// Prepares the loaded VM for a create request. A missing VM throws, and a locked or
        /// illegal image returns false with that status as the result. Otherwise it copies run
        /// options onto the VM, reloads disks, resolves RunAsStateless and the display type, saves
        /// static data when a floppy is set, and fills CPU flags for the cluster's CPU and
        /// compatibility version.
        /// </summary>
        protected bool InitVm()
        {
            if (Vm == null)
            {
                QLogger.Instance.WarnFormat("ResourceManager::{0}::No such vm (where id = '{1}' )in database",
                                            GetType().Name, VmId);
                throw new VdcBLLException(VdcBllErrors.RUNVM_FAILED);
            }

            if (Vm.status == VMStatus.ImageIllegal || Vm.status == VMStatus.ImageLocked)
            {
                QLogger.Instance.WarnFormat("ResourceManager::{0}::vm '{1}' has {2}",
                                            GetType().Name, VmId, Vm.status == VMStatus.ImageLocked ? "a locked image" : "an illegal image");
                ActionReturnValue = Vm.status;
                return false; // cannot treat this difference in the operations concerned
            }
            HandleMemoryAdjustments();

            VmHandler.updateDisksFromDb(Vm);
            Vm.CdPath = _cdImagePath;
            Vm.FloppyPath = _floppyImagePath;
            Vm.kvm_enable = RunVmParameters.KvmEnable;
            Vm.RunAndPause = RunVmParameters.RunAndPause;

            // Specific Run VM settings
            Vm.acpi_enable = RunVmParameters.AcpiEnable;
            // Writes the resolved value back into the parameters, so ExecuteVmCommand and later
            // reruns see it; EndSuccessfully sets it to false before running again.
            RunVmParameters.RunAsStateless = RunVmParameters.RunAsStateless ?? Vm.is_stateless;

            // UseVnc true gives vnc, false gives qxl, and null gives the VM's default display
            // type.
            if (RunVmParameters.UseVnc != null)
            {
                Vm.display_type = RunVmParameters.UseVnc.Value ? DisplayType.vnc : DisplayType.qxl;
            }
            else
            {
                Vm.display_type = Vm.default_display_type;
            }
            if (RunVmParameters.Reinitialize)
            {
                Vm.IsReinitialize = true;
            }

            if (!string.IsNullOrEmpty(Vm.FloppyPath))
            {
                DbFacade.Instance.SaveVmStatic(Vm.StaticData);
            }

            Vm.vds_group_cpu_flags_data = CpuFlagsManagerHandler.GetVDSVerbDataByCpuName(Vm.vds_group_cpu_name, Vm.vds_group_compatibility_version);
            return true;
        }

        /// <summary>
        /// Hook called from InitVm before disks and run options are applied; it does nothing here.
        /// </summary>
        protected virtual void HandleMemoryAdjustments()
        {
        }


        /// <summary>
        /// Asks the selector for a host, where -1 means none is available in the group. Vds and
        /// VdsName are reset, and a null Vds afterwards is logged as a non-responding host. RunVm
        /// treats false from either case as a final failure without a rerun.
        /// </summary>
        protected virtual bool GetVdsToRunOn()
        {
            VdsId = VdsSelector.GetVdsToRunOn();
            Vds = null;
            VdsName = null;
            if (VdsId == -1)
            {
                VdcBLLException exp = new VdcBLLException(VdcBllErrors.RUNVM_NO_VDS_IN_GROUP);
                QLogger.Instance.Error(string.Format("VmHandler::{0}", GetType().Name), exp);
                return false;
            }
            if (Vds == null)
            {
                VdcBLLException exp = new VdcBLLException(VdcBllErrors.NOT_RESPONDING_VDS);
                QLogger.Instance.Error(string.Format("VmHandler::{0}", GetType().Name), exp);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies to a non-Linux VM whose pool's first ISO domain is active and that has no
        /// requested CD. It picks the tools entry with the highest cluster version not above the
        /// VM's cluster version, breaking ties by the highest tools version. When the guest agent
        /// is older, the CD is set to the matching guest tools ISO in the pool's ISO directory.
        /// </summary>
        private void GuestToolsVersionTreatment()
        {
            bool shouldAttachGuestToolsTooVm = false;
            string upToDateToolsVersion = string.Empty;
            string matchingClusterVersion = string.Empty;

            VmHandler.UpdateVmGuestAgentVersion(Vm);

            storage_domains guestToolsStorageDomain;
            if (!Vm.isLinux() &&
                (guestToolsStorageDomain = DbFacade.Instance.GetStorageDomainsByStoragePoolId(Vm.storage_pool_id).Where(domain =>
                    {
                        return domain.storage_domain_type == StorageDomainType.ISO;
                    }).FirstOrDefault()) != null
                && (guestToolsStorageDomain.status == StorageDomainStatus.Active && string.IsNullOrEmpty(_cdImagePath)))
            {
                List<vds_tools_version_map> toolsVersionsMap = DbFacade.Instance.GetVdsToolsVersionMapByStorageDomainId(guestToolsStorageDomain.id);

                Version versionToCheck = null;
                if (Vm.GuestAgentVersion != null)
                {
                    Version libvirtVersion = new Version(Vm.GuestAgentVersion.ToString(2));
                    if (libvirtVersion == new Version("4.4"))
                    {
                        versionToCheck = new Version("2.1");
                    }
                    else
                    {
                        versionToCheck = libvirtVersion;
                    }
                }

                vds_tools_version_map toolsMatch = null;
                // Example: VM cluster 2.2 with entries (2.1,5), (2.2,3), (2.2,4) and (3.0,1)
                // selects (2.2,4); 3.0 is skipped because it is newer than the cluster.
                foreach (vds_tools_version_map curMap in toolsVersionsMap)
                {
                    // if vm's cluster version >= tools version from db
                    if (curMap.cluster_version <= Vm.vds_group_compatibility_version)
                    {
                        if (toolsMatch == null || curMap.cluster_version > toolsMatch.cluster_version)
                        {
                            toolsMatch = curMap;
                        } else if (curMap.cluster_version == toolsMatch.cluster_version &&
                                   curMap.tools_version > toolsMatch.tools_version)
                        {
                            toolsMatch = curMap;
                        }
                    }
                }

                if (toolsMatch != null)
                {
                    // if guest agent version from vm < wanted version from db, attach the tools to the cd
                    if (versionToCheck == null || versionToCheck < toolsMatch.cluster_version ||
                        (versionToCheck == toolsMatch.cluster_version &&
                         (Vm.GuestAgentVersion.Revision < toolsMatch.tools_version)))
                    {
                        upToDateToolsVersion = toolsMatch.tools_version.ToString();
                        matchingClusterVersion = toolsMatch.cluster_version.ToString();
                        shouldAttachGuestToolsTooVm = true;
                    }
                }
            }

            if (shouldAttachGuestToolsTooVm)
            {
                string guestToolsSetupIsoName = string.Format("{0}{1}_{2}.iso", GuestToolsSetupIsoPrefix, matchingClusterVersion, upToDateToolsVersion);

                string isoDirValue =
                    (string)
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsoDirectory,
                                                                   new IrsBaseVDSCommandParameters(Vm.storage_pool_id))
                           .ReturnValue;

                // The host-side ISO directory is joined with the file name, which is then
                // converted like other CD paths.
                guestToolsSetupIsoName = Path.Combine(isoDirValue, guestToolsSetupIsoName);
                Vm.CdPath = ImagesHandler.cdPathWindowsToLinux(guestToolsSetupIsoName, Vm.storage_pool_id);
            }
        }

        /// <summary>
        /// check if vm can run to determine if to add to search query
        /// </summary>
        public bool CanRunVm()
        {
            return CanRunVm(Vm, ReturnValue.CanDoActionMessages, RunVmParameters, VdsSelector);
        }

        /// <summary>
        /// Checks run in a fixed order. The boot-related checks are: no disks with a hard-disk
        /// boot, CD first without an active ISO domain (returns at once), and network boot without
        /// NICs. With disks, image checks on the first disk's domain follow, then already running
        /// or initiating, paused on a host that is not up, host availability, and a RunVm lock
        /// check. A diskless VM passing the boot checks returns true without the later checks.
        /// </summary>
        public static bool CanRunVm(VM vm, List<string> message, RunVmParams runParams, VdsSelector vdsSelector)
        {
            const char networkBootSequenceChar = RunVmCommand.NETWORK_BOOT_SEQUENCE_CHAR;

            bool returnValue = true;

            if (vm == null)
            {
                returnValue = false;
                if (message != null)
                {
                    message.Add(VdcBllMessages.VM_CANNOT_RUN_FROM_THIS_STATUS.ToString());
                }
            }
            else
            {
                var boot_sequence = runParams.BootSequence ?? vm.default_boot_sequence;
                List<DiskImage> vmDisks = DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid);
                Guid spID = vm.storage_pool_id;

                // Only a boot sequence equal to exactly C fails here; e.g. CN with no disks passes
                // this check.
                if (vmDisks.Count == 0 && boot_sequence.ToString() == BootSequence.C.ToString())
                {
                    message.Add(VdcBllMessages.VM_CANT_RUN_PERMANENTLY_NO_DISKS.ToString());
                    returnValue = false;
                }
                else if (!FindActiveISODomain(spID) && boot_sequence.ToString().Length > 0 && boot_sequence.ToString().ToList()[0] == cd)
                {
                    // Reached only when a CD is listed first; e.g. DC needs an active ISO domain,
                    // while CD does not.
                    message.Add(VdcBllMessages.VM_CANT_RUN_WITH_CD_NO_ACTIVE_ISO.ToString());
                    return false;
                }
                else if (boot_sequence.ToString().Contains(networkBootSequenceChar) && DbFacade.Instance.getIterfacesByVmId(vm.vm_guid).Count == 0)
                {
                    message.Add(VdcBllMessages.VM_CANT_RUN_WITH_NETWORK_BOOT_NO_NICS.ToString());
                    returnValue = false;
                }
                else if (vmDisks.Count > 0)
                {
                    // Only the first disk's storage domain is checked, and storage_id must be set
                    // for .Value to succeed.
                    Guid storage_domain_id = vmDisks[0].storage_id.Value;
                    // Several flags are the negation of auto_startup; the second-to-last one is
                    // also false when the domain id is empty.
                    if (!ImagesHandler.PerformImagesChecks(vm.vm_guid, message, vm.storage_pool_id, storage_domain_id, !vm.auto_startup, true, false, false, false, false, !vm.auto_startup && storage_domain_id != Guid.Empty, !vm.auto_startup))
                    {
                        returnValue = false;
                    }
                    else
                    {
                        bool isVmDuringInitiating =
                            (bool)
                            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsVmDuringInitiating,
                                                                           new IsVmDuringInitiatingVDSCommandParameters
                                                                               (vm.vm_guid)).ReturnValue;

                        if (vm.isStatusUp() || vm.status == VMStatus.PoweringUp || isVmDuringInitiating)
                        {
                            returnValue = false;
                            if (message != null)
                            {
                                message.Add(VdcBllMessages.VM_ALREADY_RUNNING.ToString());
                            }
                        }
                        else if (vm.status == VMStatus.Paused)
                        {
                            if (vm.run_on_vds != null)
                            {
                                VDS vds = DbFacade.Instance.GetVdsByVdsId(vm.run_on_vds.Value);
                                if (vds.status != VDSStatus.Up)
                                {
                                    returnValue = false;
                                    if (message != null)
                                    {
                                        message.Add(VdcBllMessages.VM_PAUSED_VDS_NOT_UP.ToString());
                                    }
                                }
                            }
                        }

                        // The selector is asked only when no earlier check failed, and its answer
                        // becomes the result, with its messages added to the same list.
                        returnValue = !returnValue ? returnValue : vdsSelector.CanFindVdsToRunOn(message, false);
                        if (returnValue)
                        {
                            // Even with a host available, the run is refused when the VM's current
                            // state does not allow a RunVm action.
                            if (!VdcActionUtils.CanExecute(new List<IVdcQueryable> { vm }, typeof(VM), VdcActionType.RunVm))
                            {
                                message.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_LOCKED.ToString());
                                returnValue = false;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        protected override bool CanDoAction()
        {
            // When the check fails, generic action messages are added after the specific ones from
            // CanRunVm.
            bool retValue = CanRunVm();

            if (!retValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_RUNNING.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__RUN.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// For a stateless run, ends the snapshot child action and then runs RunVm again with the
        /// same parameters but RunAsStateless false, so the second run takes the plain RunVm path.
        /// EndActionTryAgain is set to false when that run fails or no image map is found. Runs
        /// that are not stateless use the base behavior.
        /// </summary>
        protected override void EndSuccessfully()
        {
            SetIsVmRunningStateless();

            if (_isVmRunningStateless)
            {
                if (DbFacade.Instance.GetStatelessVmImageMapByVmId(VmId).Count > 0)
                {
                    Backend.Instance.EndAction(VdcActionType.CreateAllSnapshotsFromVm, Parameters.ImagesParameters[0]);
                    RunVmParameters.ShouldBeLogged = false; //  To avoid RunVM from being logged as true since its executed again.
                    RunVmParameters.RunAsStateless = false;
                    Succeeded = Backend.Instance.RunAction(VdcActionType.RunVm, Parameters).Succeeded;

                    if (!Succeeded)
                    {
                        QLogger.Instance.WarnFormat("Could not run the vm {0} on RunVm.EndSuccessfully", Vm.vm_name);
                        ReturnValue.EndActionTryAgain = false; // avoid infinite loop - since we check command end criteria after endaction execution
                        return;
                    }
                }
                else
                {
                    ReturnValue.EndActionTryAgain = false;
                    return;
                }
            }
            else
            {
                base.EndSuccessfully();
            }
        }

        /// <summary>
        /// For a stateless run, ends the snapshot action and removes the image map entries for the
        /// VM's current disks, which clears the marker read by SetIsVmRunningStateless. Succeeded
        /// mirrors the snapshot end result. If Vm is null, the mappings stay and logging is
        /// disabled.
        /// </summary>
        protected override void EndWithFailure()
        {
            SetIsVmRunningStateless();

            if (_isVmRunningStateless)
            {
                VdcReturnValueBase endCreateSnapshot = Backend.Instance.EndAction(VdcActionType.CreateAllSnapshotsFromVm,
                                                                                  Parameters.ImagesParameters[0]);

                if (Vm != null)
                {
                    VmHandler.updateDisksFromDb(Vm);
                    foreach (DiskImage image in Vm.DiskMap.Values)
                    {
                        DbFacade.Instance.RemoveStatelessVmImageMap(image.image_guid);
                    }
                }
                else
                {
                    CommandShouldBeLogged = false;
                    QLogger.Instance.Warn("RunVmCommand::EndWithFailure [stateless]: Vm is null - not performing full EndAction");
                }

                Succeeded = endCreateSnapshot.Succeeded;
            }
            else
            {
                base.EndWithFailure();
            }
        }

        private void SetIsVmRunningStateless()
        {
            // A null list counts the same as an empty one: not stateless.
            List<stateless_vm_image_map> imageIds = DbFacade.Instance.GetStatelessVmImageMapByVmId(VmId);

            _isVmRunningStateless = imageIds != null && imageIds.Count > 0;
        }


        /// <summary>
        /// Returns true when any ISO domain of the pool, reread by domain and pool id, is Active,
        /// and stops at the first one found. Unlike GuestToolsVersionTreatment, which looks only at
        /// the first ISO domain, every ISO domain is considered.
        /// </summary>
        private static bool FindActiveISODomain(Guid storagePoolId)
        {
            bool attachIsoToVm = false;
            List<storage_domains> domains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(storagePoolId);
            foreach (storage_domains storageDomain in domains)
            {
                if (storageDomain.storage_domain_type == StorageDomainType.ISO)
                {
                    storage_domains sdToCheck = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(storageDomain.id, storagePoolId);
                    if (sdToCheck != null && sdToCheck.status == StorageDomainStatus.Active)
                    {
                        attachIsoToVm = true;
                        break;
                    }
                }
            }
            return attachIsoToVm;
        }
    }
}
