/*
 * Removes a VM in two phases. CanDoAction validates through the message-collecting CanRemoveVm
 * overload. ExecuteVmCommand then locks the VM, removes it from the SPM and starts
 * RemoveAllVmImages as a child action, adding that action's task ids to this command. A VM with no
 * disks has its database records deleted at once. Otherwise the deletion waits for EndVmCommand,
 * which unlocks the VM and then deletes the records. Every status check reads the VM afresh from
 * the database.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon;
using VdcUtils;
using VdcCommon.Errors;


namespace VdcBLL
{
    internal class RemoveVmCommand : VmCommand
    {
        internal RemoveVmCommand(RemoveVmParameters parameters)
            : base(parameters)
        {
            // The id and entity id are set in the constructor, so both are available to
            // CanDoAction and to the child image action.
            VmId = parameters.VmId;
            Parameters.EntityId = VmId;
        }

        private RemoveVmParameters RemoveVmParametersValue { get { return (Parameters as RemoveVmParameters); } }
        protected override void ExecuteVmCommand()
        {
            // Execution repeats only the running and pool checks, without collecting messages. If
            // they fail, nothing is removed and Succeeded is not set.
            if (CanRemoveVm(VmId))
            {
                VmHandler.LockVm(VmId);
                VmHandler.updateDisksFromDb(Vm);

                // The disk count comes from the object refreshed at the line above; the VM is
                // reloaded from the database only afterwards.
                bool imagesExist = Vm.DiskMap.Count > 0;

                Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);

                RemoveVmInSpm(Vm.storage_pool_id, VmId);

                RemoveVmImages(null);

                // With no disks, no image tasks remain to finish, so the records are deleted now;
                // otherwise EndVmCommand deletes them.
                if (!imagesExist)
                    RemoveVmFromDb();

                Succeeded = true;
            }
        }

        protected override bool CanDoAction()
        {
            return CanRemoveVm(VmId, ReturnValue.CanDoActionMessages);
        }

        /// <summary>
        /// The vm cannot be removed if it is running or part of a pool.
        /// </summary>
        internal bool CanRemoveVm(Guid vmId)
        {
            // A VM missing from the database passes both checks, because each helper returns false
            // for it.
            return !IsVmRunning(vmId) && !IsVmInPool(vmId);
        }

        /// <summary>
        /// Returns whether the vm is running.
        /// </summary>
        internal static bool IsVmRunning(Guid vmId)
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            // Up, Paused and Unknown all count as running; a VM that does not exist counts as not
            // running.
            return vm != null && (VM.isStatusUpOrPaused(vm.status) || vm.status == VMStatus.Unknown);
        }

        /// <summary>
        /// Returns whether the vm is part of a pool.
        /// </summary>
        internal static bool IsVmInPool(Guid vmId)
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            // A VM counts as pooled when VmPoolId has a value; a missing VM gives false.
            return vm != null ? vm.VmPoolId.HasValue : false;
        }

        /// <summary>
        /// The Vm cannot be removed if its running or part of a pool.
        /// The Vm cannot be removed if its images have snapshots. (Unlsess forced command).
        /// The Vm cannot be removed if  any of its images are illegal.
        /// </summary>
        public bool CanRemoveVm(Guid vmId, List<string> message)
        {
            bool retValue = true;
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            List<string> images = new List<string>();

            // The checks run in order and only the first failure adds its specific message. For
            // example, a Suspended VM that is also pooled gets only VM_CANT_REMOVE_VM_UNASSIGNED.
            // NotResponding is refused here, although the plain CanRemoveVm overload does not
            // check it.
            if (vm == null)
            {
                message.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_EXIST.ToString());
                retValue = false;
            }
            else if (IsVmRunning(vmId) || (vm.status == VMStatus.NotResponding))
            {
                message.Add(VdcBllMessages.VM_CANT_REMOVE_VM_RUNNING.ToString());
                retValue = false;

            }
            else if (vm.status == VMStatus.Suspended)
            {
                message.Add(VdcBllMessages.VM_CANT_REMOVE_VM_UNASSIGNED.ToString());
                retValue = false;

            }
            else if (IsVmInPool(vmId))
            {
                message.Add(VdcBllMessages.VM_CANT_REMOVE_VM_POOL.ToString());
                retValue = false;
            }
            else
            {
                // The storage domain for the image checks is taken from the first image;
                // storage_id.Value throws if that image has none.
                List<DiskImage> imagesMissingAllOrSiblings = DbFacade.Instance.GetImagesByVmGuid(vmId);
                if (imagesMissingAllOrSiblings.Count > 0)
                {
                    // Force is passed twice, once negated and once as is, so forcing changes two
                    // of the checks. On failure, the messages the checks wrote to images are
                    // copied to the caller's list.
                    if (!ImagesHandler.PerformImagesChecks(vmId, images, vm.storage_pool_id, imagesMissingAllOrSiblings[0].storage_id.Value, false, !RemoveVmParametersValue.Force, false, false, RemoveVmParametersValue.Force, false, true))
                    {
                        //Either VM has snapshots or snapshot has children, this command can not be excuetd
                        message.AddRange(images);
                        retValue = false;
                    }
                }
            }
            // Even when every other check passes, a forced removal of an image-locked VM is
            // refused while the VM's storage pool has any async tasks.
            if (retValue && RemoveVmParametersValue.Force && (Vm.status == VMStatus.ImageLocked))
            {
                if (AsyncTaskManager.Instance.HasTasksByStoragePoolId(Vm.storage_pool_id))
                {
                    message.Add(VdcBllMessages.VM_REMOVE_INVALID_STATUS.ToString());
                    retValue = false;
                }
            }
            // The generic action and type messages are appended after any specific reason.
            if (!retValue)
            {
                message.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANNOT_REMOVE_VM.ToString());
                message.Add(VdcBllMessages.VAR__TYPE__VM.ToString());

            }

            return retValue;
        }

        protected void RemoveVmImages(List<DiskImage> images)
        {
            VdcReturnValueBase result = Backend.Instance.RunAction(VdcActionType.RemoveAllVmImages,
                                                                   new RemoveAllVmImagesParameters(VmId, images)
                                                                   {
                                                                       ParentCommand = this.ActionType,
                                                                       EntityId = Parameters.EntityId
                                                                   });
            // The child action's internal task ids are added to this command's task list,
            // alongside those of the other commands.
            ReturnValue.TaskIdList.AddRange(result.InternalTaskIdList);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_REMOVE_VM : AuditLogType.USER_FAILED_REMOVE_VM; }
        }

        protected void RemoveVmFromDb()
        {
            RemoveVmUsers();
            RemoveVmNetwork();
            RemoveVmStatic(); 
        }

        protected override void EndVmCommand()
        {
            // The end phase writes no audit entry of its own.
            CommandShouldBeLogged = false;

            Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            if (Vm != null) // if vm was removed by backup or restore 
            {
                // The VM is unlocked before its records are deleted.
                VmHandler.UnLockVm(VmId);

                RemoveVmFromDb();
            }

            Succeeded = true;
        }
    }
}
