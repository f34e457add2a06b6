/*
 * Implements Add-Disk, which attaches a new disk described by a CLIImage to a VM given as a CLIVm.
 * QProcessRecord takes the VM id from the object, loads the VM, and picks a storage domain when
 * this is the VM's first disk. It then fills in wipe-after-delete, volume format and the boot flag
 * wherever the caller left them open, and runs AddDiskToVm. The action returns a snapshot id,
 * which is matched against the VM's disks so the new disk can be written back to the pipeline.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Provider;
using System.Collections.Generic;
using VdcCommon;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using VdcDAL;
using CalvaRix.Extentions.Validation.General;
using UI.Common;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "Disk", DefaultParameterSetName = "object")]
    public class PSCmdlet_Add_Disk : CLIVmCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIImage DiskObject
        {
            get;
            set;
        }

        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get;
            set;
        }

        protected Guid VmId
        {
            get;
            set;
        }


        /// <summary>
        /// Empty means no domain was given. A domain may only be set when the VM has no disks yet.
        /// </summary>
        private Guid _storageDomainId = Guid.Empty;
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId
        {
            get { return _storageDomainId; }
            set { _storageDomainId = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddDisk";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    // The object set is the only set handled, so the VM id comes from the piped
                    // CLIVm, with its VmId parsed as a Guid.
                    VmId = new Guid(VmObject.VmId);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            if (Validator.ValidateVmId(VmId))
            {
                VM vm = (VM)Frontend.RunQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(VmId)).ReturnValue;
                // Stays empty unless the VM has no disks. In that case the caller's domain is
                // used, or failing that the pool's master domain.
                Guid storageDomainId = Guid.Empty;

                if (vm != null && vm.DiskMap.Count == 0)//When disk is boot disk we have to provide the storage domain id
                {
                    if (_storageDomainId != Guid.Empty)
                    {
                        storageDomainId = _storageDomainId;
                    }
                    else
                    {
                        var storageDomains = GetStorageDomainsByVmStoragePoolId(vm.storage_pool_id);
                        if (storageDomains != null && storageDomains.Count > 0)
                        {
                            // Every master domain in the pool overwrites the choice, so when there
                            // are several, the last one listed wins.
                            foreach (storage_domain_static sds in storageDomains)
                            {
                                if (sds.storage_domain_type == StorageDomainType.Master)
                                {
                                    storageDomainId = sds.id;
                                }
                            }
                        }
                    }
                }

                // A VM that already has disks raises an invalid-argument error when a domain is
                // given explicitly.
                if (vm != null && vm.DiskMap.Count > 0 && _storageDomainId != Guid.Empty)
                {
                    ThrowErrorInvalidArgument("Storage domain can be set only for the first disk.", null);
                }

                // When no domain was chosen, the pool's master domain supplies the storage type
                // used for the default.
                if (!DiskObject.IsWipeAfterDeleteDefined)
                {
                    DiskObject.WipeAfterDelete = (storageDomainId != Guid.Empty) ? SetIsWipeAfterDelete(GetStorageDomainById(storageDomainId)) :
                                                                                   SetIsWipeAfterDelete(GetStorageDomainsByVmStoragePoolId(vm.storage_pool_id).FirstOrDefault(a => a.storage_domain_type == StorageDomainType.Master));
                }

                if (!DiskObject.VolumeFormat.HasValue || DiskObject.VolumeFormat.Value == VdcDAL.VolumeFormat.Unassigned)
                {
                    DiskObject.VolumeFormat = (storageDomainId != Guid.Empty) ? SetDiskVolumeFormat(DiskObject.VolumeType, GetStorageDomainById(storageDomainId)) :
                                                                                  SetDiskVolumeFormat(DiskObject.VolumeType, GetStorageDomainsByVmStoragePoolId(vm.storage_pool_id).FirstOrDefault(a => a.storage_domain_type == StorageDomainType.Master));
                }

                // Applied whether or not the caller set Boot, because SetIsBootable resolves both
                // cases.
                DiskObject.Boot = SetIsBootable(vm, DiskObject);

                VdcReturnValueBase addReturnValue = RunAction(VdcActionType.AddDiskToVm,
                    new AddDiskToVmParameters(VmId, CLIImage.Create(DiskObject))
                    { StorageDomainId = storageDomainId });

                if (addReturnValue != null && addReturnValue.ActionReturnValue != null)
                {
                    // The action returns the new image's snapshot id, which is the only link used
                    // to find the created disk among the VM's disks. Only the first match is
                    // written.
                    Guid snapshot_id = (Guid)addReturnValue.ActionReturnValue;

                    List<DiskImage> images = (List<DiskImage>)Frontend.RunQuery(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(VmId)).ReturnValue;

                    foreach (DiskImage di in images)
                    {
                        if (di.vm_snapshot_id != null && di.vm_snapshot_id == snapshot_id)
                        {
                            WriteObject(new CLIImage(di));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the VM is null, has no disks, or has no bootable disk yet, so the new
        /// disk becomes bootable. When a bootable disk already exists, a Boot that is unset or
        /// false yields false, and an explicit true raises an invalid-operation error.
        /// </summary>
        private bool SetIsBootable(VdcDAL.VM vm, CLIImage DiskObject)
        {
            if (vm != null && vm.DiskMap.Count > 0)
            {
                if (vm.DiskMap.Any(a => a.Value.boot == true))
                {
                    if (DiskObject.IsBootableDefined)
                    {
                        if (DiskObject.Boot.Value)
                        {
                            ThrowError("There can be only one bootable disk defined.",
                                ErrorCategory.InvalidOperation);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates to DataProvider, passing the requested volume type and the domain's storage
        /// type.
        /// </summary>
        private VdcDAL.VolumeFormat SetDiskVolumeFormat(VolumeType VolumeType, storage_domain_static storage_domain_static)
        {
            return UI.Common.DataProvider.GetDiskVolumeFormat(VolumeType, storage_domain_static.storage_type);
        }


        /// <summary>
        /// Maps the storage type to a default: NFS gives false, FCP and ISCSI give true, and any
        /// other type or a null domain gives false.
        /// </summary>
        private bool SetIsWipeAfterDelete(storage_domain_static storage_domain_static)
        {
            if (storage_domain_static != null)
            {
                switch (storage_domain_static.storage_type)
                {
                    case StorageType.NFS:
                        return false;
                    case StorageType.FCP:
                        return true;
                    case StorageType.ISCSI:
                        return true;
                }
            }
            return false;
        }

    }
}
