/*
 * Moves every disk image of a VM to another storage domain as one asynchronous multi-image action.
 * CanDoAction validates first: the VM exists, its images pass the shared checks, the target domain
 * passes the storage checks, is Active and is mapped to the VM's pool, any non-blank template
 * already lives there, the VM has disks, and the domain has enough free space. ExecuteCommand then
 * locks the VM and starts the child MoveMultipleImageGroups action, collecting its task ids. Both
 * end paths run the image end actions, then unlock the VM, reload its disks and update it in the
 * SPM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class MoveVmCommand : MoveOrCopyTemplateCommand
    {
        /// <summary>
        /// VmId comes from ContainerId and is copied into EntityId. StoragePoolId is set here only
        /// when the VM loads, and CanDoAction sets it again after its own null check.
        /// </summary>
        internal MoveVmCommand(MoveVmParameters parameters)
            : base(parameters)
        {
            VmId = parameters.ContainerId;
            parameters.EntityId = VmId;

            if (Vm != null)
                StoragePoolId = Vm.storage_pool_id;
        }
        protected override ImageOperation MoveOrCopyImageOperation
        {
            get { return ImageOperation.Move; }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vm == null)
            {
                returnValue = false;
                // Returns at once, because every later check reads Vm.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_NOT_EXIST.ToString());
                return returnValue;
            }

            returnValue = returnValue && ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages, Vm.storage_pool_id, Guid.Empty
                , false, true, true, true, true, true, false);
            StoragePoolId = Vm.storage_pool_id;

            // Disks are reloaded from the database before the disk-existence, disk-count and size
            // checks below read Vm.DiskMap.
            VmHandler.updateDisksFromDb(Vm);
            returnValue = returnValue && CheckTemplateInStorageDomain();

            if (returnValue)
            {
                // The target domain must have a mapping to the VM's storage pool; without one, the
                // domain is not active in that pool and the move fails.
                storage_pool_iso_map storage =
                    DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(StorageDomain.id, Vm.storage_pool_id);
                if (storage == null)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_ACTIVE_IN_POOL.ToString());
                }
            }
            if (returnValue && Vm.DiskMap.Count <= 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_MOVE_VM_WITHOUT_DISKS.ToString());
                returnValue = false;
            }

            // This loop runs even after an earlier check has failed, and it appends each image's
            // snapshots before the size check below.
            foreach (DiskImage image in Vm.DiskMap.Values)
            {
                image.Snapshots.AddRange(ImagesHandler.getAllImageSnapshots(image.image_guid, image.it_guid));
            }
            // Short-circuits, so free space is checked only when every earlier check passed.
            returnValue = returnValue && CheckFreeSpaceOnDestinationDomain((int)Vm.ActualDiskWithSnapshotsSize, StorageDomain.StorageDynamicData, ReturnValue.CanDoActionMessages);

            // Whichever check failed, these two general messages are added after the specific
            // messages already collected.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_CANNOT_MOVE_BECAUSE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_REASON_IS_NO_SPACE_LEFT_ON_DOMAIN.ToString());
            }
            return returnValue;
        }

        protected virtual bool CheckTemplateInStorageDomain()
        {
            bool returnValue = CheckStorageDomain() && CheckStorageDomainStatus(StorageDomainStatus.Active) &&
                               CheckIfDisksExist(Vm.DiskMap.Values.ToList());
            // A VM built from the blank template needs no template copy. Otherwise the target must
            // be one of the domains that hold the VM's template: a template on domains A and B
            // blocks a move to C.
            if (returnValue && Vm.vmt_guid != VmTemplateHandler.BlankVmTemplateId)
            {
                List<storage_domains> storageDomains = (List<storage_domains>)Backend.Instance.RunQuery(VdcQueryType.GetStorageDomainsByVmTemplateId, new GetStorageDomainsByVmTemplateIdQueryParameters(Vm.vmt_guid)).ReturnValue;
                if (!storageDomains.Select(domain => domain.id).Contains(MoveParameters.StorageDomainId))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DOES_NOT_EXIST_ON_TARGET_DOMAIN.ToString());
                }
            }
            return returnValue;
        }
        /// <summary>
        /// The VM stays locked until EndMoveVmCommand unlocks it. Succeeded is set once the child
        /// action has been started, not when the images finish moving.
        /// </summary>
        protected override void ExecuteCommand()
        {
            VmHandler.LockVm(Vm.vm_guid);
            MoveOrCopyAllImageGroups();
            Succeeded = true;
        }

        protected virtual bool UpdateVmImSpm()
        {
            return VmCommand.UpdateVmInSpm(Vm.storage_pool_id, new List<VM>() { Vm });
        }

        protected override void MoveOrCopyAllImageGroups()
        {
            // All disks go into a single child action. ParentCommand and EntityId tie that action
            // back to this move.
            MoveMultipleImageGroupsParameters p = new MoveMultipleImageGroupsParameters(Vm.vm_guid, Vm.DiskMap.Values.ToList(), MoveParameters.StorageDomainId) { ParentCommand = this.ActionType, EntityId = Parameters.EntityId };
            var result = Backend.Instance.RunAction(VdcActionType.MoveMultipleImageGroups, p);
            // The child parameters are kept in MoveParameters.ImagesParameters, and the child's
            // internal task ids are added to this command's task list.
            MoveParameters.ImagesParameters.Add(p);
            ReturnValue.TaskIdList.AddRange(result.InternalTaskIdList);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // EXECUTE and END_SUCCESS pick their event from Succeeded; any other state logs
                // the finished-failure event.
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded ? AuditLogType.USER_MOVED_VM : AuditLogType.USER_MOVED_VM_FAILED;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_MOVED_VM_FINISHED : AuditLogType.USER_MOVED_VM_FINISHED_FAILURE;
                    default:
                        return AuditLogType.USER_MOVED_VM_FINISHED_FAILURE;
                }
            }
        }

        /// <summary>
        /// Both end paths share this method, so the image end actions, the unlock, the disk reload
        /// and the SPM update run whether the move succeeded or not, and Succeeded is set true
        /// either way.
        /// </summary>
        protected virtual void EndMoveVmCommand()
        {
            EndActionOnAllImageGroups();
            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);
                VmHandler.updateDisksFromDb(Vm);
                UpdateVmImSpm();
            }
            else
            {
                // With no VM to unlock, only the image end actions run and logging for this
                // command is switched off.
                this.CommandShouldBeLogged = false;
                QLogger.Instance.Warn("MoveVmCommand::EndMoveVmCommand: Vm is null - not performing full EndAction");
            }
            Succeeded = true;
        }

        protected override void EndSuccessfully()
        {
            EndMoveVmCommand();
        }

        protected override void EndWithFailure()
        {
            EndMoveVmCommand();
        }

        protected override VdcActionType ImagesActionType
        {
            get { return VdcActionType.MoveMultipleImageGroups; }
        }
    }
}
