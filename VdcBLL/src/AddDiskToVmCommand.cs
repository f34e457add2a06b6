/*
 * Validates and starts adding one new disk to a virtual machine. CanDoAction requires the VM to be
 * down, assigns the lowest free numeric drive slot when none was requested, and enforces a single
 * boot disk. It also checks the target storage domain, the PCI and IDE limits, the image checks,
 * free space and the maximum disk size. It writes into the request's DiskInfo, and
 * ExecuteVmCommand passes that DiskInfo on. ExecuteVmCommand locks the VM and runs an
 * AddImageFromScratch child action, collecting its task ids and returning the new snapshot id.
 * StorageDomainId falls back to the domain of an existing disk when none is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
namespace VdcBLL
{
    [CustomLogField("DiskName")]
    internal class AddDiskToVmCommand : VmCommand
    {
        /// <summary>
        /// Both VmId and the parameters' EntityId are set to the requested VM id.
        /// </summary>
        internal AddDiskToVmCommand(AddDiskToVmParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            parameters.EntityId = VmId;
        }

        private AddDiskToVmParameters AddParameters
        {
            get
            {
                return Parameters as AddDiskToVmParameters;
            }
        }

        /// <summary>
        /// With a drive mapping of "2" this yields "Disk 2". It yields "[N/A]" when the parameters,
        /// the disk info or the mapping is null. An empty mapping is not null, so it yields "Disk "
        /// with nothing after it.
        /// </summary>
        public string DiskName
        {
            get
            {
                if (AddParameters != null && AddParameters.DiskInfo != null && AddParameters.DiskInfo.internal_drive_mapping != null)
                {
                    return string.Format("Disk {0}", AddParameters.DiskInfo.internal_drive_mapping);
                }
                else
                {
                    return "[N/A]";
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and each later check runs only while returnValue is
        /// still true. A failure adds its own message and then the shared action and type variables
        /// at the end. This method can also write a drive slot into DiskInfo, which
        /// ExecuteVmCommand later passes to the child action.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vm == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_FOUND.ToString());
            }
            else if (Vm.status != VMStatus.Down)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_NOT_DOWN.ToString());
            }
            else
            {
                // The disk map is reloaded from the database first, so the slot, boot and limit
                // checks below use the stored disks.
                VmHandler.updateDisksFromDb(Vm);

                // An explicitly requested mapping that is already a key in the disk map is
                // rejected; the command does not silently pick another slot.
                if (!string.IsNullOrEmpty(AddParameters.DiskInfo.internal_drive_mapping)
                    && Vm.DiskMap.ContainsKey(AddParameters.DiskInfo.internal_drive_mapping))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_TOTAL_INTERNAL_DRIVE_MAPPING_OCCUPIED.ToString());
                }
                else
                {
                    // A requested mapping that is free is kept; an empty one gets the lowest free slot.
                    if (string.IsNullOrEmpty(AddParameters.DiskInfo.internal_drive_mapping))
                    {
                        AddParameters.DiskInfo.internal_drive_mapping = GetCorrectDriveForDisk();
                    }

                    if (AddParameters.DiskInfo.internal_drive_mapping == null)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_SLOTS_FULL.ToString());
                    }
                }

                if (returnValue)
                {
                    // Only one boot disk is allowed. If the new disk is bootable, the first
                    // existing boot disk found fails the check, and its mapping is added as the
                    // "$DiskName" message variable.
                    bool bootable = AddParameters.DiskInfo.boot;
                    if (bootable)
                    {
                        foreach (DiskImage image in Vm.DiskMap.Values)
                        {
                            if (image.boot)
                            {
                                returnValue = false;
                                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_BOOT_IN_USE.ToString());
                                ReturnValue.CanDoActionMessages.Add(string.Format("$DiskName {0}", image.internal_drive_mapping));
                                break;
                            }
                        }
                    }
                }
                                                if (returnValue)
                {
                    // The domain must exist, and it must also be mapped to the VM's storage pool.
                    storage_domains storage = DbFacade.Instance.GetStorageDomainsByIdWithoutStoragePool(StorageDomainId.Value);
                    if (storage == null)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_VOLUME_MUST_BE_ACTIVE_TO_BE_EXTENDED.ToString());
                    }
                    else if (DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(StorageDomainId.Value, Vm.storage_pool_id) == null)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_NOT_CONTAIN_DOMAIN.ToString());
                    }
                    else
                    {
                        var interfaces = DbFacade.Instance.getIterfacesByVmId(VmId);

                        // get the list of all DiskImageBase
                        var disks = Vm.DiskMap.Values.Select(a => (DiskImageBase)a).ToList();
                        // The candidate list holds every existing disk plus the new one. This lets
                        // CheckPCIAndIDELimit count the total along with the monitors and network
                        // interfaces. CheckImagesConfiguration is given only the new disk.
                        disks.Add(AddParameters.DiskInfo);

                        returnValue = ImagesHandler.CheckImagesConfiguration((Guid)StorageDomainId, new List<DiskImageBase>() { AddParameters.DiskInfo },
                                                                              ReturnValue.CanDoActionMessages) &&
                                      CheckPCIAndIDELimit(Vm.num_of_monitors, interfaces, disks);
                    }
                }

                   // The && short-circuits, so PerformImagesChecks is skipped once any earlier
                   // check has failed.
                   returnValue = returnValue && ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages, Vm.storage_pool_id,
                                                                   StorageDomainId.Value, false, false, false, false, true, true, true);

                // Conditions for "IsDiskSpaceLow":
                // StorageDomain free percents is lower than the critical percentage
                // OR
                // diskAllocationPolicy is Preallocated and StorageDomain available space is lower than diskSize
                storage_domain_dynamic storageDomain = DbFacade.Instance.GetStorageDomainDynamicById(StorageDomainId.Value);
                // Example: with a critical threshold of 10, a domain at 5 percent free is
                // rejected. A preallocated 20 GB disk is rejected on a domain reporting 15
                // available. When there is no dynamic record, the check is skipped.
                if (returnValue && storageDomain != null && (storageDomain.freeDiskPercent < Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow) ||
                    (AddParameters.DiskInfo.volume_type == VolumeType.Preallocated &&
                    storageDomain.available_disk_size < AddParameters.DiskInfo.SizeInGigabytes)))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.IRS_DISK_SPACE_LOW.ToString());
                }
            }
            // Example: if LargestPossibleDisk is 500 and the disk is 600 GB, two messages are
            // added: the failure and "$max_disk_size 500".
            if (returnValue && AddParameters.DiskInfo.SizeInGigabytes > Config.GetValue<int>(ConfigValues.LargestPossibleDisk))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_SIZE_EXEEDED.ToString());
                ReturnValue.CanDoActionMessages.Add(String.Format("$max_disk_size {0}", Config.GetValue<int>(ConfigValues.LargestPossibleDisk)));
                returnValue = false;
            }

            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// A non-empty StorageDomainId in the parameters wins. Otherwise the storage_id of the
        /// first value in the VM's disk map is used, or Guid.Empty when the VM has no disks. If
        /// that disk's storage_id is null, .Value throws.
        /// </summary>
        public override Guid? StorageDomainId
        {
            get
            {
                return AddParameters.StorageDomainId == Guid.Empty
                            ? Vm != null && Vm.DiskMap != null && Vm.DiskMap.Count > 0
                                ? Vm.DiskMap.Values.First().storage_id.Value
                                : Guid.Empty
                            : AddParameters.StorageDomainId;
            }
        }
        /// <summary>
        /// A fresh snapshot id is generated and copied back to AddParameters, then returned as
        /// ActionReturnValue. The child parameters are stored in ImagesParameters, and Succeeded
        /// mirrors the child action's result.
        /// </summary>
        protected override void ExecuteVmCommand()
        {
            VmHandler.LockVm(VmId);
            AddImageFromScratchParameters p =
                new AddImageFromScratchParameters(Guid.Empty, VmId, AddParameters.DiskInfo)
                    {
                        StorageDomainId = StorageDomainId.Value,
                        VmSnapshotId = Guid.NewGuid(),
                        ParentCommand = VdcActionType.AddDiskToVm,
                        EntityId = Parameters.EntityId

                    };
            Parameters.ImagesParameters.Add(p);
            AddParameters.VmSnapshotId = p.VmSnapshotId;
            VdcReturnValueBase rvb = Backend.Instance.RunAction(VdcActionType.AddImageFromScratch, p);
            ReturnValue.TaskIdList.AddRange(rvb.InternalTaskIdList);
            ReturnValue.ActionReturnValue = p.VmSnapshotId;
            Succeeded = rvb.Succeeded;
        }
                            /// <summary>
                            /// The EXECUTE and END_SUCCESS states each choose their message by
                            /// Succeeded; every other state maps to the finished-failure message.
                            /// </summary>
                            public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded
                                    ? AuditLogType.USER_ADD_DISK_TO_VM
                                    : AuditLogType.USER_ADD_DISK_TO_VM_FAILED;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded
                                    ? AuditLogType.USER_ADD_DISK_TO_VM_FINISHED_SUCCESS
                                    : AuditLogType.USER_ADD_DISK_TO_VM_FINISHED_FAILURE;
                    default:
                        return AuditLogType.USER_ADD_DISK_TO_VM_FINISHED_FAILURE;
                }
            }
        }

        /// <summary>
        /// Drive mappings are parsed as integers, so a non-numeric key makes int.Parse throw. The
        /// loop returns the first gap in the sequence counting from 1. For keys "1","2","4": 1
        /// matches, 2 matches, 4 differs from 3, so the result is "3". With no disks the result is
        /// "1".
        /// </summary>
        private string GetCorrectDriveForDisk()
        {
            int result = 1;

            var ordered = from a in Vm.DiskMap.Keys.Select(a => int.Parse(a))
                          orderby a
                          select a;

            foreach (var current in ordered)
            {
                if (current - result != 0)
                {
                    break;
                }
                result++;
            }
            return result.ToString();
        }

        /// <summary>
        /// This is the same action type that ExecuteVmCommand runs.
        /// </summary>
        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.AddImageFromScratch; }
        }
    }
}
