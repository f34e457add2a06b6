/*
 * Shared base for VM commands. ExecuteCommand is routed to ExecuteVmCommand, and both
 * EndSuccessfully and EndWithFailure to EndVmCommand, which ends each image sub-command, unlocks
 * the VM and pushes its OVF description to the storage pool. It also offers helpers for derived
 * commands: a PCI/IDE slot check, updating or removing VM descriptions on the SPM, deleting VM
 * rows, tag links and pool MACs, deleting hibernation volumes as asynchronous tasks, and creating
 * those tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon.Ovf;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal abstract class VmCommand : CommandBase
    {
        /// <summary>
        /// Upper bounds used only by CheckPCIAndIDELimit.
        /// </summary>
        private readonly int MAX_PCI_SLOTS = 26;
        private readonly int MAX_IDE_SLOTS = 3;

        public VmCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
        }

        public VmCommand()
        {
        }

        protected override void ExecuteCommand()
        {
            ExecuteVmCommand();
        }

        /// <summary>
        /// Does nothing by default, so a derived command that does not override it executes
        /// nothing.
        /// </summary>
        protected virtual void ExecuteVmCommand() { }

        protected override string Description
        {
            get { return VmName; }
        }

        protected VmOperationParameterBase VmParameters
        {
            get { return Parameters as VmOperationParameterBase; }
        }

		protected override List<tags> GetTagsAttachedToObject()
		{
			// Tags are looked up by the VM id rendered as a string.
			return DbFacade.Instance.GetTagsByVmId((Parameters as VmOperationParameterBase).VmId.ToString());
		}

        protected bool CheckPCIAndIDELimit(int monitorsNumber, List<Interface> interfaces, List<DiskImageBase> disks)
        {
            bool retVal = true;

            // Counts monitors, plus 1 per interface with a type other than rtl8139_pv and 2 for
            // rtl8139_pv or a null type, plus each non-IDE disk. Example: 1 monitor, one
            // rtl8139_pv and one other interface, two non-IDE disks gives 1+2+1+2 = 6, within 26.
            int PCIBackMapCounter = monitorsNumber + interfaces.Select(a => (a.type.HasValue && a.type.Value != (int)VmInterfaceType.rtl8139_pv) ? 1 : 2).Sum() + disks.Where(a => a.disk_interface != DiskInterface.IDE).Count();

            // max PCI limitation for the guest is when Monitor contain SPICE = 1 && CirrusVga = 3 && SoundDevice = 1 && CD_Rom = 1 && HD = 26
            if (PCIBackMapCounter > MAX_PCI_SLOTS)
            {
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ADD_MAX_NUM_OF_PCI_SLOTS.ToString());
            }

            // max IDE limitation for the guest is when CD_ROM = 1 && HD = 3
            else if (disks.Where(a => a.disk_interface == DiskInterface.IDE).Count() > MAX_IDE_SLOTS)
            {
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ADD_MAX_NUM_OF_IDE_SLOTS.ToString());
            }

            return retVal;
        }

        /// <summary>
        // This function produces VM Description and Image group for each of the images related to the VM
        // and sends them to the relevant spm
        // and calls UpdateVM in SPM.
        /// </summary>
        internal static bool UpdateVmInSpm(Guid storagePoolId, List<VM> vmsList)
        {
            // Guid.Empty passes no specific storage domain.
            return UpdateVmInSpm(storagePoolId, vmsList, Guid.Empty);
        }

        internal static bool UpdateVmInSpm(Guid storagePoolId, List<VM> vmsList, Guid storageDomainId)
        {
            // Maps each VM id to its OVF text and the image group ids of its disks, all sent in
            // one UpdateVM call.
            Dictionary<Guid, KeyValuePair<string, List<Guid>>> vmDescriptionMap = new Dictionary<Guid, KeyValuePair<string, List<Guid>>>(vmsList.Count);
            OvfManager ovfManager = new OvfManager();
            foreach (VM vm in vmsList)
            {
                List<DiskImage> allVmImages = new List<DiskImage>();
                string vmDescription;
                // Disks are reloaded from the database first so DiskMap is current before
                // snapshots and image groups are read.
                VmHandler.updateDisksFromDb(vm);
                if (vm.Interfaces == null)
                {
                    vm.Interfaces = DbFacade.Instance.getIterfacesByVmId(vm.vm_guid);
                }
                foreach (DiskImage diskImage in vm.DiskMap.Values)
                {
                    // Every snapshot of each disk goes into the OVF, not only the current image.
                    allVmImages.AddRange(ImagesHandler.getAllImageSnapshots(diskImage.image_guid, diskImage.it_guid));
                }
                // A missing template name is loaded by vmt_guid and written onto the VM object
                // before export.
                if (string.IsNullOrEmpty(vm.TemplateName))
                {
                    VmTemplate vmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(vm.vmt_guid);
                    vm.TemplateName = vmTemplate.name;
                }
                ovfManager.ExportVm(out vmDescription, vm, allVmImages);
                // Dictionary.Add throws if the list holds the same VM twice, and .Value throws for
                // a disk with no image_group_id.
                vmDescriptionMap.Add(vm.vm_guid, new KeyValuePair<string, List<Guid>>(vmDescription, vm.DiskMap.Values.ToList().Select(a => a.image_group_id.Value).ToList()));
            }

            // The result is the success flag of this single call covering all listed VMs.
            return Backend.Instance.ResourceManager.RunVdsCommand(
              VDSCommandType.UpdateVM, new UpdateVMVDSCommandParameters(storagePoolId, vmDescriptionMap) { StorageDomainId = storageDomainId }).Succeeded;
        }

        protected bool RemoveVmInSpm(Guid storagePoolId, Guid vmID)
        {
            return RemoveVmInSpm(storagePoolId, vmID, Guid.Empty);
        }

        protected bool RemoveVmInSpm(Guid storagePoolId, Guid vmID, Guid storageDomainId)
        {
            return Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.RemoveVM, new RemoveVMVDSCommandParameters(storagePoolId, vmID, storageDomainId)).Succeeded;
        }

        protected void RemoveVmStatic()
        {
            DbFacade.Instance.RemoveVmStatic(VmId);
        }

        protected void RemoveVmNetwork()
        {
            List<Interface> vmInterfaces = DbFacade.Instance.getIterfacesByVmId(VmId);
            // A null list is skipped; each interface's MAC goes back to the pool.
            if (vmInterfaces != null)
            {
                foreach (Interface a in vmInterfaces)
                {
                    MacPoolManager.Instance.freeMac(a.mac_addr);
                }
            }
        }

        protected void RemoveVmDynamic()
        {
            DbFacade.Instance.RemoveVmDynamic(VmId);
        }

        protected void RemoveVmStatistics()
        {
            DbFacade.Instance.RemoveVmStatistics(VmId);
        }

        protected void RemoveVmUsers()
        {
            // Only the tag links returned by the default-tag query are detached.
            List<VdcDAL.tags_vm_map> reformed_tag_vm_map = DbFacade.Instance.GetTagVmMapByVmIdAndDefaultTag(VmId);
            foreach (VdcDAL.tags_vm_map tvm in reformed_tag_vm_map)
            {
                DbFacade.Instance.DetachVmFromTag(tvm.tag_id, VmId);
            }
        }

        protected virtual void EndVmCommand()
        {
            // Disk sub-commands are ended before the VM is unlocked and its description is
            // updated.
            EndActionOnDisks();

            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);
                UpdateVmInSpm(Vm.storage_pool_id, new List<VM> { Vm });
            }
            else
            {
                // With no VM, logging is suppressed, yet Succeeded is still set to true below.
                CommandShouldBeLogged = false;
                VdcUtils.QLogger.Instance.Warn("VmCommand::EndVmCommand: Vm is null - not performing EndAction on Vm");
            }

            Succeeded = true;
        }

        protected virtual void EndActionOnDisks()
        {
            // Each image sub-command is ended with ChildActionType, which is Unknown unless a
            // derived command overrides it.
            foreach (VdcActionParametersBase imageSubCommand in Parameters.ImagesParameters)
            {
                Backend.Instance.EndAction(ChildActionType, imageSubCommand);
            }
        }

        protected override void EndSuccessfully()
        {
            EndVmCommand();
        }

        protected override void EndWithFailure()
        {
            EndVmCommand();
        }

        protected virtual VdcActionType ChildActionType
        {
            get { return VdcActionType.Unknown; }
        }

        /// <summary>
        /// Handles the required file deletion for a hibernated virtual machine
        /// </summary>
        protected bool HandleHibernatedVm(VdcActionType parentCommand, bool startPollingTasks)
        {
            // The handle is a comma-separated list of GUIDs; a malformed part makes new Guid
            // throw, and any count other than six skips deletion and returns true.
            string[] hibernationVolumesList = Vm.hibernation_vol_handle.Split(',');
            Guid[] hibernationVolumesGuid = hibernationVolumesList.Select(a => new Guid(a)).ToArray();

            // Right handling of old VMs which doesn't have the right data for hibernated VM.
            if (hibernationVolumesGuid.Length == 6)
            {
                // In case one of the Vm disks is with wipe_after_delete flag, go and wipe the whole data volume.
                bool wipeAfterDelete = DbFacade.Instance.GetImagesByVmGuid(Vm.vm_guid).Exists(a => a.wipe_after_delete);

                // The wipe flag is true if any disk of the VM has wipe_after_delete set.
                VDSReturnValue curShortLiveTask = Backend.Instance.ResourceManager.
                                        RunVdsCommand(VDSCommandType.DeleteImageGroup,
                                                    new DeleteImageGroupVDSCommandParameters(hibernationVolumesGuid[1], hibernationVolumesGuid[0],
                                                    hibernationVolumesGuid[2], wipeAfterDelete,false,Vm.vds_group_compatibility_version.ToString()));

                if (!curShortLiveTask.Succeeded)
                {
                    return false;
                }
                // The first task is registered before the second delete runs, so it can still be
                // polled if that delete fails.
                Guid curTask1 = CreateTask(curShortLiveTask.CreationInfo, parentCommand);
                TaskIdList.Add(curTask1);

                VDSReturnValue curLongLiveTask = Backend.Instance.ResourceManager.
                                        RunVdsCommand(VDSCommandType.DeleteImageGroup,
                                                    new DeleteImageGroupVDSCommandParameters(hibernationVolumesGuid[1], hibernationVolumesGuid[0],
                                                    hibernationVolumesGuid[4], wipeAfterDelete,false,Vm.vds_group_compatibility_version.ToString()));

                if (!curLongLiveTask.Succeeded)
                {
                    // On the second failure, the already-created first task is still polled when
                    // startPollingTasks is set, but false is returned.
                    if (startPollingTasks)
                    {
                        UpdateTasksWithActionParameters();
                        AsyncTaskManager.Instance.StartPollingTask(curTask1);
                    }
                    return false;
                }
                Guid curTask2 = CreateTask(curLongLiveTask.CreationInfo, parentCommand);
                TaskIdList.Add(curTask2);

                if (startPollingTasks)
                {
                    // Tasks receive the action parameters before polling starts.
                    UpdateTasksWithActionParameters();
                    AsyncTaskManager.Instance.StartPollingTask(curTask1);
                    AsyncTaskManager.Instance.StartPollingTask(curTask2);
                }
            }
            return true;
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            // The new task record starts as running with a success result, tied to the parent
            // command and this command's parameters.
            var tp = new AsyncTaskParameters(asyncTaskCreationInfo,
                new async_tasks(parentCommand, AsyncTaskResultEnum.success,
                    AsyncTaskStatusEnum.running, asyncTaskCreationInfo.TaskID, Parameters));
            // The task's entity id is taken from the command parameters.
            tp.EntityId = Parameters.EntityId;
            Guid taskId = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.vdsCommand, tp,false);
            return taskId;
        }
    }
}
