/*
 * Provides static helpers for VM commands. It holds field lists for VM update checks, pre-add
 * validation (MAC pool, storage pool state, priority, template images), a name lookup, and status
 * changes done through SetVmStatus. It also loads active disks into a VM and reads guest agent and
 * SPICE driver versions from the VM's comma-separated application list. The update field lists are
 * built once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using System.Transactions;

namespace VdcBLL
{
    public class VmHandler
    {
        internal static ObjectIdentityChecker mUpdateVmsStatic;

        static VmHandler()
        {
            mUpdateVmsStatic = new ObjectIdentityChecker(typeof(VmHandler),
                new string[] { "VM", "VmStatic", "VmDynamic" }
                , typeof(VMStatus));
            // These fields are added with no status attached.
            mUpdateVmsStatic.AddPermittedFields(new string[] { "vm_name", "description",  "domain", "os",
                "OsType", "creation_date", "num_of_monitors", "usb_policy", "is_auto_suspend", "auto_startup",
                    "dedicated_vm_for_vds", "default_display_type", "priority", "default_boot_sequence" });
            // These fields are tied only to VMStatus.Down.
            mUpdateVmsStatic.AddFields(new Enum[] { VMStatus.Down },
                new string[] {"vds_group_id", "time_zone", "is_stateless", "nice_level", 
                    "mem_size_mb", "num_of_sockets", "cpu_per_socket", "iso_path"});
        }

        /// <summary>
        /// Verify if the number of virtual machines requested from the template is less or equal
        /// to the number of available mac address in the local pool
        /// </summary>
        public static bool VerifyAddVm(List<string> reasons, int vmsCount, object vmTemplateId, Guid storagePoolId, Guid storageDomainId, bool checkVmTemplateImages, int vmPriority)
        {
            // The checks run in order and stop at the first failure. Example: asking for 3 VMs
            // with 2 free MACs fails before the storage pool is queried. The count is compared per
            // VM, not per interface.
            bool isValid = true;
            if (MacPoolManager.Instance.availableMacsCount < vmsCount)
            {
                if (reasons != null)
                {
                    reasons.Add(VdcBllMessages.ACTION_TYPE_FAILED_MACPOOL_TOEXHAUSTED.ToString());
                }
                isValid = false;
            }
            else
            {
                // The IsValid command reports whether the pool's storage manager is up; when it is
                // down, the priority and image checks are skipped.
                bool isSPMUpAndReady = (bool)Backend.Instance.ResourceManager.RunVdsCommand(
                                                VdcCommon.VDSCommands.VDSCommandType.IsValid,
                                                new VdcCommon.VDSCommands.IrsBaseVDSCommandParameters(storagePoolId)).ReturnValue;

                if (isSPMUpAndReady)
                {
                    if (!VmTemplateCommand.IsVmPriorityValueLegal(vmPriority, reasons))
                    {
                        isValid = false;
                    }
                    else if (checkVmTemplateImages)
                    {
                        isValid = VmTemplateCommand.isVmTemplateImagesReady((Guid)vmTemplateId, storageDomainId, reasons, true, true, true, true);
                    }
                }
                else
                {
                    if (reasons != null)
                    {
                        reasons.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_NOT_UP.ToString());
                    }
                    isValid = false;
                }
            }
            return isValid;
        }

        public static bool isVmWithSameNameExistStatic(string vmName)
        {
            List<VmStatic> vmStaticList = DbFacade.Instance.getVmStaticByName(vmName);
            // True when at least one static row has exactly this name.
            return vmStaticList.Count != 0;
        }

        /// <summary>
        /// Queue a lock on the given vm.
        /// </summary>
        /// <param name="vmId">Vm id to be locked</param>
        public static void QueueAndLockVm(Guid vmId)
        {
            LockVm(vmId);
        }

        /// <summary>
        /// Locks a vm by changing its status to image locked.
        /// </summary>
        public static void LockVm(Guid vmId)
        {
            Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.SetVmStatus,
                new VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters(vmId, VMStatus.ImageLocked));
        }

        /// <summary>
        /// Unlocks a vm by changing its status to down. If the vm is not in image locked do nothing.
        /// </summary>
        public static void UnLockVm(Guid vmId)
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            // Only an ImageLocked VM is moved to Down. In any other status it is left as is and an
            // error is logged.
            if (vm.status == VMStatus.ImageLocked)
            {
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VdcCommon.VDSCommands.VDSCommandType.SetVmStatus,
                    new VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters(vmId, VMStatus.Down));
            }
            else
            {
                QLogger.Instance.ErrorFormat("Trying to unlock vm {0} in status {1} - not moving to down!", vm.vm_name, vm.status);
            }
        }

        public static void MarkVmAsIllegal(Guid vmId)
        {
            Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.SetVmStatus,
                new VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters(vmId, VMStatus.ImageIllegal));
        }

        public static void updateDisksFromDb(VM vm)
        {
            List<DiskImage> images = DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid);

            foreach (DiskImage image in images)
            {
                // Only images whose active flag is set and true are added. DiskMap entries are
                // overwritten per drive, but DiskList is appended to, so calling this twice on one
                // VM adds the images to DiskList twice.
                if (image.active != null)
                    if (image.active.Value == true)
                    {
                        vm.DiskMap[image.internal_drive_mapping] = image;
                        vm.DiskList.Add(image);
                    }
            }
        }

        /// <summary>
        /// Return applicaiton version if applicable to pattern given
        /// </summary>
        /// <param name="part">String to be parsed</param>
        /// <param name="appName">String pattern</param>
        /// <returns>if String is appname it return the version or null if not valid</returns>
        private static Version GetApplicationVersion(string part, string appName)
        {
            Version tmpVersion = null;
            try
            {
                // A 64-bit entry is matched by extending the name first, so the suffix is stripped
                // along with it.
                if (part.Contains(appName + "64"))
                {
                    appName += "64";
                }
                string ver = part.Replace(appName, "").Replace(" ", "");
                int lndx = ver.LastIndexOf('.');
                // Inserts a zero component after the last dot. Example: "app64 1.2" with name
                // "app" becomes "1.2", and then "1.0.2". With no dot, "3" becomes "0.3".
                ver = ver.Insert(lndx + 1, "0.");
                tmpVersion = new Version(ver);
            }
            catch { }

            // Any parsing failure is swallowed and yields null.
            return tmpVersion;
        }

        /// <summary>
        /// Update the Guest Agent version using app list
        /// </summary>
        /// <param name="vm">VM to be updated</param>
        public static void UpdateVmGuestAgentVersion(VM vm)
        {
            Version tmpGuestAgentVersion = null;
            Version tmpSpiceAgentVersion = null;

            if (vm.app_list != null)
            {
                // Entries are scanned in order, and a later match replaces an earlier one. With no
                // app list, both versions end up null.
                string[] appList = vm.app_list.Split(',');
                if (appList != null && appList.Length > 0)
                {
                    foreach (string part in appList)
                    {
                        if (part.Contains(Config.GetValue<string>(ConfigValues.AgentAppName)))
                        {
                            tmpGuestAgentVersion = GetApplicationVersion(part, Config.GetValue<string>(ConfigValues.AgentAppName));
                        }

                        if (part.Contains(Config.GetValue<string>(ConfigValues.SpiceDriverNameInGuest)))
                        {
                            tmpSpiceAgentVersion = GetApplicationVersion(part, Config.GetValue<string>(ConfigValues.SpiceDriverNameInGuest));
                        }
                    }
                }
            }

            vm.GuestAgentVersion = tmpGuestAgentVersion;
            vm.SpiceDriverVersion = tmpSpiceAgentVersion;
        }
    }
}
