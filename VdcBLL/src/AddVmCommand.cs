/*
 * Validates and carries out creation of a new VM from a template, writing its static, network,
 * dynamic and statistics rows and then starting one child copy action per template disk. The
 * constructor fixes the VM id, template id and storage pool id up front, and the lazily filled
 * properties (target storage domain, snapshot id, interfaces, disks) are then shared between the
 * validation path (CanDoAction and the CanAddVm overloads) and the execute path
 * (ExecuteVmCommand). After the copies are started the VM is left image locked. EndWithFailure
 * removes the rows written during execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using System.Collections.Concurrent;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class AddVmCommand : VmManagementCommandBase
    {
        protected string newMac;
        /// <summary>
        /// Backing field for VmSnapshotId; Guid.Empty means no id has been generated yet.
        /// </summary>
        Guid _vmSnapshotId;
        protected List<Interface> _vmInterfaces;
        protected List<DiskImageBase> _vmDisks;

        internal AddVmCommand(VmManagementParametersBase parameters)
              : base(parameters)
        {
            newMac = string.Empty;
            _vmSnapshotId = Guid.Empty;

            // A caller-supplied id is kept; an empty one is replaced by a new Guid.
            VmId = parameters.VmId == Guid.Empty ? Guid.NewGuid() : parameters.VmId;
            // The id is written back into the parameters so the caller and any later reads of the
            // parameters see the same id as this command.
            parameters.VmId = VmId;
            VmTemplateId = parameters.VmStaticData.vmt_guid;

            if (VmTemplate != null)
            {
                VmTemplateHandler.UpdateDisksFromDb(VmTemplate);
            }

            Parameters.EntityId = VmId;
            
            if (VmManagementParameters != null && VdsGroup != null)
            {
                // A cluster without a storage pool gives Guid.Empty rather than a null pool id.
                StoragePoolId = VdsGroup.storage_pool_id.HasValue ? VdsGroup.storage_pool_id.Value : Guid.Empty;
            }
        }

        public override Guid? StorageDomainId
        {
            get
            {
                if (VmManagementParameters != null)
                {
                    // Only templates with at least one disk, whose first disk is not the blank
                    // template image, get a domain chosen automatically. An explicit id in the
                    // parameters is never replaced.
                    if (VmManagementParameters.StorageDomainId == Guid.Empty && VmTemplate != null
                        && VmTemplate.DiskMap.Count > 0 && VmTemplate.DiskMap.Values.First().image_guid != VmTemplateHandler.BlankVmTemplateId)
                    {
                        // The chosen id is stored back into the parameters, so the selection runs
                        // at most once per command unless it returns Guid.Empty.
                        VmManagementParameters.StorageDomainId = SelectStorageDomain(VmTemplate);
                    }

                    return VmManagementParameters.StorageDomainId;
                }
                return null;
            }
        }

        /// <summary>
        /// Chooses, from the domains that hold the template's first disk image, the one with the
        /// largest available_disk_size. A domain qualifies only if it is not ISO, is Active, and
        /// has freeDiskPercent strictly above FreeSpaceCriticalLow. Returns Guid.Empty when the
        /// template is null, has no disks, or no domain qualifies.
        /// </summary>
        static internal Guid SelectStorageDomain(VmTemplate vmTemplate)
        {
            Guid sdid = Guid.Empty;
            if (vmTemplate != null && vmTemplate.DiskMap.Count > 0)
            {
                // Starting at -1 lets the first qualifying domain win even when its available size
                // is 0.
                int freeSpace = -1;
                DiskImage firstImage = DbFacade.Instance.GetSnapshotById(vmTemplate.DiskMap.Values.First().image_guid);
                // Asks the resource manager which domains contain the first disk's image group.
                // This requires the template to have a storage pool id.
                List<Guid> storageDomains = (List<Guid>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageDomainsList, new GetImageDomainsListVDSCommandParameters(vmTemplate.storage_pool_id.Value, firstImage.image_group_id.Value)).ReturnValue;
                foreach (Guid currDomainId in storageDomains)
                {
                    storage_domains domain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(currDomainId, vmTemplate.storage_pool_id);
                    if (domain != null && domain.storage_domain_type != StorageDomainType.ISO)
                    {
                        if (domain.status.Value == StorageDomainStatus.Active)
                        {
                            // freeDiskPercent is compared with the critical-low percentage
                            // setting.
                            if (domain.StorageDynamicData.freeDiskPercent > Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow))
                            {
                                // A null available_disk_size compares as false, so such a domain
                                // is skipped. The strict > keeps the earlier domain on a tie.
                                // Example: A with 50 and then B with 80 gives B.
                                if (domain.available_disk_size > freeSpace)
                                {
                                    sdid = currDomainId;
                                    freeSpace = domain.available_disk_size.Value;
                                }
                            }
                        }
                    }
                }
            }

            return sdid;
        }

        /// <summary>
        /// One snapshot id is generated lazily and reused, so every disk copy started by
        /// AddVmImages carries the same VmSnapshotId.
        /// </summary>
        protected Guid VmSnapshotId
        {
            get
            {
                if (_vmSnapshotId == Guid.Empty)
                {
                    _vmSnapshotId = Guid.NewGuid();
                }

                return _vmSnapshotId;
            }
        }

        /// <summary>
        /// Loaded once from the template's interfaces, with an empty list in place of null.
        /// CheckPCIAndIDELimit and AddVmNetwork work on this same cached list, and AddVmNetwork
        /// changes its items in place.
        /// </summary>
        protected virtual List<Interface> VmInterfaces
        {
            get
            {
                if (_vmInterfaces == null)
                {
                    _vmInterfaces = DbFacade.Instance.getIterfacesByTemplateId(VmTemplate.vmt_guid) ?? new List<Interface>();
                }

                return _vmInterfaces;
            }
        }

        protected virtual List<DiskImageBase> VmDisks
        {
            get
            {
                if (_vmDisks == null)
                {
                    // Each template image row is turned into the full disk image by looking up its
                    // image_guid.
                    _vmDisks = DbFacade.Instance.getImageTemplateByVmt(VmTemplateId).Select(a => (DiskImageBase)DbFacade.Instance.GetSnapshotById(a.image_guid)).ToList();
                }

                return _vmDisks;
            }
        }

        /// <summary>
        /// Runs the general checks for a single VM. For templates with real disks it then checks
        /// the target domain in order: critically low space, a pool mismatch between template and
        /// command, and free space for the template's actual size. When reasons is null, failures
        /// are reported only through the return value.
        /// </summary>
        public bool CanAddVm(object vmTemplateId, List<string> reasons)
        {
            bool returnValue = CanAddVm(vmTemplateId, reasons, 1, VmManagementParameters.VmStaticData.vm_name,
                                             StoragePoolId.Value, VmManagementParameters.VmStaticData.priority);

            if (returnValue && VmTemplate.DiskMap.Count > 0
                && VmTemplate.DiskMap.Values.First().image_guid != VmTemplateHandler.BlankVmTemplateId)
            {
                storage_domain_dynamic targetDomain =
                    DbFacade.Instance.GetStorageDomainDynamicById(StorageDomainId.Value);

                // Strictly below the threshold fails here, while SelectStorageDomain needs
                // strictly above it. A domain exactly at the threshold passes this check but is
                // never chosen automatically.
                if (targetDomain != null && targetDomain.freeDiskPercent < Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow))
                {
                    returnValue = false;
                    if (reasons != null)
                    {
                        reasons.Add(VdcBllMessages.ERROR_CANNOT_ADD_VM_STORAGE_DOMAIN_CRITICALLY_LOW_ON_SPACE.ToString());
                    }
                }
                else if (VmTemplate.storage_pool_id != StoragePoolId)
                {
                    if (reasons != null)
                    {
                        reasons.Add(VdcBllMessages.ERROR_CANNOT_ADD_VM_FROM_TEAMPLE_CROSS_STORAGE_POOL.ToString());
                    }
                    returnValue = false;
                }
                else if (targetDomain != null)
                {
                    // Disks are reloaded so that ActualDiskSize reflects the current database
                    // state before the size check.
                    VmTemplateHandler.UpdateDisksFromDb(VmTemplate);
                    returnValue = MoveOrCopyTemplateCommand.CheckFreeSpaceOnDestinationDomain((int)VmTemplate.ActualDiskSize, targetDomain, ReturnValue.CanDoActionMessages);
                }
            }

            return returnValue;
        }

        protected bool CanDoAddVmCommand()
        {
            bool returnValue = false;
            // The && chain short-circuits, so the interface/disk limit and the template checks run
            // only when the basic parameters are legal.
            returnValue = IsParametersLegal(ReturnValue.CanDoActionMessages);

            returnValue = returnValue &&
                           CheckPCIAndIDELimit(VmManagementParameters.VmStaticData.num_of_monitors, VmInterfaces, VmDisks) &&
                           CanAddVm(VmTemplateId, ReturnValue.CanDoActionMessages);

            return returnValue;
        }

        /// <summary>
        /// Applies the limits for the given compatibility version in a fixed order and stops at the
        /// first failure, so at most one message is added. Example: 2 sockets with 4 cores each
        /// gives 8, which is compared with MaxNumOfVmCpus before the socket and per-socket limits
        /// are checked.
        /// </summary>
        internal static bool CheckCpuSockets(int num_of_sockets, int cpu_per_socket,
            string compatibility_version, List<string> CanDoActionMessages)
        {
            bool isValid = true;

            if (isValid)
            {
                int cpu_num = num_of_sockets * cpu_per_socket;
                if (cpu_num > Config.GetValue<int>(ConfigValues.MaxNumOfVmCpus, compatibility_version))
                {
                    CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MAXIMUM_NUMBER_OF_CPU_CORES_EXCEEDED.ToString());
                    isValid = false;
                }
            }

            if (isValid)
            {
                if (num_of_sockets > Config.GetValue<int>(ConfigValues.MaxNumOfVmSockets, compatibility_version))
                {
                    CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MAXIMUM_NUMBER_OF_CPU_SOCKETS_EXCEEDED.ToString());
                    isValid = false;
                }
            }

            if (isValid)
            {
                if (cpu_per_socket > Config.GetValue<int>(ConfigValues.MaxNumOfCpuPerSocket, compatibility_version))
                {
                    CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MAXIMUM_NUMBER_OF_CPU_CORES_PER_SOCKET_EXCEEDED.ToString());
                    isValid = false;
                }
            }

            if (isValid)
            {
                if (cpu_per_socket < 1)
                {
                    CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MINIMUM_NUMBER_OF_CPU_CORES_PER_SOCKET_NOT_MET.ToString());
                    isValid = false;
                }
            }

            if (isValid)
            {
                if (num_of_sockets < 1)
                {
                    CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_MINIMUM_NUMBER_OF_CPU_SOCKETS_NOT_MET.ToString());
                    isValid = false;
                }
            }

            return isValid;
        }

        protected override bool CanDoAction()
        {
            bool returnValue = CanDoAddVmCommand();

            // These action and type markers are added whether or not validation passed.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());

            if (returnValue)
            {
                // Reading StorageDomainId here may trigger SelectStorageDomain. A domain not found
                // in this pool, or an ISO or ImportExport domain, is rejected.
                if (StorageDomainId != null)
                {
                    storage_domains storageDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(StorageDomainId.Value, StoragePoolId);

                    if (storageDomain == null
                         || storageDomain.storage_domain_type == StorageDomainType.ISO
                         || storageDomain.storage_domain_type == StorageDomainType.ImportExport)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_INVALID_SD_TYPE.ToString());
                    }
                }
            }

            // validate the CPUs sockets related arguments
            if (returnValue)
            {
                returnValue = CheckCpuSockets(
                                VmManagementParameters.VmStaticData.num_of_sockets,
                                VmManagementParameters.VmStaticData.cpu_per_socket,
                                base.VdsGroup.compatibility_version.ToString(),
                                ReturnValue.CanDoActionMessages);
            }

            return returnValue;
        }

        internal bool CanAddVm(object vmTemplateId, List<string> reasons, int vmsCount, string name, Guid storagePoolId, int vmPriority)
        {
            bool returnValue;
            // Any existing VM with the same name fails the check before the MAC pool, the storage
            // pool and the template are examined.
            bool isVmwithSameNameExists = (bool)Backend.Instance.RunQuery(VdcQueryType.IsVmWithSameNameExist, new IsVmWithSameNameExistParameters(name)).ReturnValue;

            if (isVmwithSameNameExists)
            {
                if (reasons != null)
                {
                    reasons.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_BEING_CREATED.ToString());
                }
                returnValue = false;
            }
            else
            {
                // Template image readiness is checked unless DontCheckTemplateImages is set in the
                // parameters.
                returnValue = VmHandler.VerifyAddVm(reasons, vmsCount, vmTemplateId, storagePoolId, StorageDomainId.Value, !VmManagementParameters.DontCheckTemplateImages, vmPriority);
            }
            return returnValue;
        }

        protected override void ExecuteVmCommand()
        {
            // The checks are repeated at execution time, with null reasons, so any failure here is
            // silent.
            if (CanAddVm(VmTemplateId, null))
            {
                {
                    // The static row must be written first. It sets VmStaticData.vm_guid, which
                    // AddVmNetwork then copies into each interface.
                    AddVmStatic();

                    AddVmNetwork();

                    AddVmDynamic();

                    AddVmStatistics();

                    // AddVmImages either returns true or throws, so returning normally means every
                    // disk copy was started.
                    if (AddVmImages())
                    {
                        ActionReturnValue = Vm.vm_guid;
                        Succeeded = true;
                    }
                }

                // The tag is attached whether or not the images step succeeded, as long as
                // CanAddVm passed.
                if (!VmManagementParameters.DontAttachToDefaultTag)
                    AttachTagToUser();
            }
        }

        protected void AttachTagToUser()
        {
            // Nothing is attached when the current user's directory element has no tag.
            VdcDAL.tags vdsmTag = DbFacade.Instance.GetAdElementTagByAdElement(UserId.Value);
            if (vdsmTag != null)
            {
                DbFacade.Instance.AttachVmToTag(
                    new VdcDAL.tags_vm_map(vdsmTag.tag_id, Vm.vm_guid)
                    );
            }
        }

        /// <summary>
        /// The reasons list must be non-null whenever the cluster is missing, because it is used
        /// without a check.
        /// </summary>
        protected static bool IsLegalClusterId(int clusterId, List<string> reasons)
        {
            VDSGroup vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(clusterId);
            bool isLegalClusterIdFlag = (vdsGroup != null);

            if (!isLegalClusterIdFlag)
            {
                reasons.Add(VdcBllErrors.ErrorCantFindCluster.ToString());
            }

            return isLegalClusterIdFlag;
        }

        protected virtual bool IsParametersLegal(List<string> reasons)
        {
            bool returnValue = false;
            // Missing static data fails the check without adding any message.
            if (VmManagementParameters.VmStaticData != null)
            {
                //Clusters should be loaded by ancestors command. 
                returnValue = IsLegalClusterId(VmManagementParameters.VmStaticData.vds_group_id, reasons);
                returnValue = returnValue &&
                    VmTemplateCommand.IsMemorySizeLegal(VmManagementParameters.VmStaticData.os, VmManagementParameters.VmStaticData.mem_size_mb, reasons, base.VdsGroup.compatibility_version.ToString());
            }
            return returnValue;
        }

        protected virtual void AddVmNetwork()
        {
            string newMac;

            // Each template interface becomes a VM interface with a fresh id and a freshly
            // allocated MAC. Its template link is cleared and it is bound to the new VM, and its
            // dynamic and statistics parts are stored.
            foreach (Interface iface in VmInterfaces)
            {
                MacPoolManager.Instance.allocateNewMac(out newMac);

                iface.id = Guid.NewGuid();
                iface.mac_addr = newMac;
                iface.vmt_guid = null;
                iface.vm_guid = VmManagementParameters.VmStaticData.vm_guid;
                DbFacade.Instance.addVmInterface(iface.InterfaceDynamic);
                DbFacade.Instance.addInterfaceStatistics(iface.InterfaceStatistics);
            }
        }

        protected virtual void AddVmStatic()
        {
            VmManagementParameters.VmStaticData.vm_guid = VmId;
            VmManagementParameters.VmStaticData.creation_date = Now;

            DbFacade.Instance.AddVmStatic(VmManagementParameters.VmStaticData);
        }

        private void AddVmDynamic()
        {
            // A new VM starts Down with an empty host and IP.
            VmDynamic vmDynamic = new VmDynamic()
            {
                vm_guid = VmId,
                status = VMStatus.Down,
                vm_host = string.Empty,
                vm_ip = string.Empty
            };

            DbFacade.Instance.AddVmDynamic(vmDynamic);
        }

        private void AddVmStatistics()
        {
            VmStatistics vmStatistics = new VmStatistics();
            vmStatistics.vm_guid = VmId;

            DbFacade.Instance.AddVmStatistics(vmStatistics);
        }

        /// <summary>
        /// Starts one CreateSnapshotFromTemplate child action per template disk. All of them share
        /// the same target domain and snapshot id, and each is tagged with AddVm as the parent. The
        /// VM is image locked only when the template has disks.
        /// </summary>
        protected virtual bool AddVmImages()
        {
            if (VmTemplate.DiskMap.Count > 0)
            {
                foreach (DiskImageTemplate dit in VmTemplate.DiskMap.Values)
                {
                    VdcActionParametersBase multCopiesParams =
                        new CreateSnapshotFromTemplateParameters(dit.it_guid, VmManagementParameters.VmStaticData.vm_guid)
                        {
                            StorageDomainId = StorageDomainId.Value,
                            VmSnapshotId = VmSnapshotId,
                            ParentCommand = VdcActionType.AddVm,
                            EntityId = Parameters.EntityId
                        };

                    VdcReturnValueBase retVal = Backend.Instance.RunAction(VdcActionType.CreateSnapshotFromTemplate, multCopiesParams);
                    // The child parameters are recorded before the success check, so the
                    // parameters of a failed copy are kept as well.
                    Parameters.ImagesParameters.Add(multCopiesParams);
                    if (!retVal.Succeeded)
                    {
                        // Throwing stops the loop, so copies for the remaining disks are never
                        // started.
                        throw new VdcBLLException(VdcBllErrors.CopyTemplateFailed);
                    }
                    TaskIdList.AddRange(retVal.InternalTaskIdList);
                }

                VmHandler.LockVm(VmId);
            }
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        if (!Succeeded)
                        {
                            return AuditLogType.USER_ADD_VM_FAILED;
                        }

                        // While executing, a success with pending tasks is logged as started
                        // (asynchronous disk copies), and one without tasks as a completed add.
                        return ReturnValue.TaskIdList.Count > 0 ? AuditLogType.USER_ADD_VM_STARTED : AuditLogType.USER_ADD_VM;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_ADD_VM_FINISHED_SUCCESS : AuditLogType.USER_ADD_VM_FINISHED_FAILURE;
                    default:
                        return AuditLogType.USER_ADD_VM_FINISHED_FAILURE;
                }
            }
        }
        protected override VdcActionType ChildActionType
        {
            get
            {
                return VdcActionType.CreateSnapshotFromTemplate;
            }
        }

        /// <summary>
        /// Undoes the add in a fixed order: the disk actions are ended, the VM is removed through
        /// the pool's storage manager when it is loaded, and then its users, network and static
        /// rows are removed.
        /// </summary>
        protected override void EndWithFailure()
        {
            base.EndActionOnDisks();

            if (Vm != null)
            {
                RemoveVmInSpm(Vm.storage_pool_id, VmId);
            }

            RemoveVmUsers();
            RemoveVmNetwork();
            RemoveVmStatic();

            Succeeded = true;
        }
    }
}
