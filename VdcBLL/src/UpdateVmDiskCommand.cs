/*
 * Changes the boot flag, interface, error propagation and wipe-after-delete settings of one
 * existing VM disk. CanDoAction rejects a VM that is up, paused or suspended. It confirms the
 * image is mapped to this VM, rechecks the PCI and IDE limits when the interface changes, and
 * keeps a single boot disk. ExecuteVmCommand relies on the disk record that CanDoAction loads. It
 * copies the four settings onto that record, saves it, and sets Succeeded from updating the VM in
 * the SPM.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
namespace VdcBLL
{
    internal class UpdateVmDiskCommand : VmCommand
    {
        /// <summary>
        /// Loaded in CanDoAction and changed in ExecuteVmCommand, so validation must run before
        /// execution.
        /// </summary>
        private DiskImage _oldDisk;
        internal UpdateVmDiskCommand(UpdateVmDiskParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }

        private UpdateVmDiskParameters UpdateParameters
        {
            get
            {
                return Parameters as UpdateVmDiskParameters;
            }
        }

        /// <summary>
        /// Only these four fields are taken from DiskInfo; the other fields of the stored record
        /// are saved unchanged.
        /// </summary>
        protected override void ExecuteVmCommand()
        {
            _oldDisk.boot = UpdateParameters.DiskInfo.boot;
            _oldDisk.disk_interface = UpdateParameters.DiskInfo.disk_interface;
            _oldDisk.propagate_errors = UpdateParameters.DiskInfo.propagate_errors;
            _oldDisk.wipe_after_delete = UpdateParameters.DiskInfo.wipe_after_delete;
            DbFacade.Instance.SaveDiskImage(_oldDisk);
            Succeeded = UpdateVmInSpm(Vm.storage_pool_id, new List<VM>() { Vm });
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vm == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_FOUND.ToString());
            }
            else if (VM.isStatusUpOrPausedOrSuspended(Vm.status))
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_RUNNING.ToString());
            }
            else
            {
                image_vm_map image = DbFacade.Instance.GetImageVmMapByImageId(UpdateParameters.ImageId);
                _oldDisk = DbFacade.Instance.GetImageByImageId(UpdateParameters.ImageId);
                // The image must exist, and its VM mapping must point at this VM; otherwise the
                // same message is used for every failing case.
                if (image == null || image.vm_id != VmId || _oldDisk == null)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_NOT_MARKED_AS_INTERNAL.ToString());
                }
                else if (_oldDisk.disk_interface != UpdateParameters.DiskInfo.disk_interface )
                {
                    // get the List of all Vm interfaces
                    var interfaces = DbFacade.Instance.getIterfacesByVmId(VmId);
                    // get the list of all DiskImageBase
                    var disks =
                    DbFacade.Instance.GetImagesByVmGuid(VmId).
                    Select(a => (DiskImageBase)a).ToList();

                    // remove old disk then add the new one
                    disks.RemoveAll(a => a.internal_drive_mapping == _oldDisk.internal_drive_mapping);
                    // The old disk is removed by its drive mapping and the updated one is added,
                    // so the limit check counts the disk once, with its new interface.
                    disks.Add(UpdateParameters.DiskInfo);

                    if (!CheckPCIAndIDELimit(Vm.num_of_monitors, interfaces, disks))
                    {
                        returnValue = false;
                    }
                }
            }
            if (returnValue && UpdateParameters.DiskInfo.boot)
            {
                VmHandler.updateDisksFromDb(Vm);
                foreach (DiskImage image in Vm.DiskMap.Values)
                {
                    // The disk being updated is excluded, so keeping an existing boot disk
                    // bootable passes.
                    if (image.boot && image.image_guid != UpdateParameters.ImageId)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_BOOT_IN_USE.ToString());
                        ReturnValue.CanDoActionMessages.Add(string.Format("$DiskName {0}", image.internal_drive_mapping));
                        break;
                    }
                }
            }
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_UPDATE_VM_DISK : AuditLogType.USER_UPDATE_VM_DISK_FAILED; }
        }
    }
}
