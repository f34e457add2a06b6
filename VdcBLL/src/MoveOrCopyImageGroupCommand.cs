/*
 * Moves or copies one image group between storage domains and tracks the storage operation as an
 * asynchronous moveImage task. ExecuteCommand locks the image, reads every snapshot of the group
 * from the DB, and sends either a collapsing CopyImage or a MoveImageGroup command. On success it
 * may point the snapshots at the target domain and add a group-to-domain mapping row. When the
 * task ends, the Image property resolves the disk from the owning VM or template. EndWithFailure
 * then either unlocks a copy and drops its mapping, or marks the image illegal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    [InternalCommand]
    internal class MoveOrCopyImageGroupCommand : BaseImagesCommand
    {
        /// <summary>
        /// Cache for the disk resolved during the end phases; the Image getter fills it once and
        /// reuses it afterwards.
        /// </summary>
        private DiskImage _diskImage;

        internal MoveOrCopyImageGroupCommand(MoveOrCopyImageGroupParameters parameters)
            : base(parameters)
        { }

        protected override IImage Image
        {
            get
            {
                // Only the END_SUCCESS and END_FAILURE states resolve the image from the refreshed
                // disks of the VM or template; every other state uses the base lookup.
                switch (ActionState)
                {
                    case CommandActionState.END_SUCCESS:
                    case CommandActionState.END_FAILURE:
                        {
                            if (_diskImage == null)
                            {
                                if (base.Vm != null)
                                {
                                    // Disks are reloaded from the DB first. First throws
                                    // InvalidOperationException when no VM disk belongs to the
                                    // requested group.
                                    VmHandler.updateDisksFromDb(Vm);
                                    _diskImage =
                                                Vm.DiskMap.Values.First<DiskImage>(
                                                    a => a.image_group_id == this.MoveParameters.ImageGroupID);
                                }
                                else if (VmTemplate != null)
                                {
                                    VmTemplateHandler.UpdateDisksFromDb(VmTemplate);
                                    // Template disk entries are turned into full DiskImage records
                                    // by their image GUIDs before the group is searched.
                                    var images =
                                                VmTemplate.DiskMap.Values.Select(
                                                    a => DbFacade.Instance.GetSnapshotById(a.image_guid)).ToList();

                                    _diskImage =
                                                images.First<DiskImage>(
                                                    a => a.image_group_id == this.MoveParameters.ImageGroupID);
                                }
                            }
                            // Stays null when neither a VM nor a template is found, and in that
                            // case the lookup runs again on the next call.
                            return _diskImage;
                        }
                    default:
                        return base.Image;
                }
            }

        }

        private MoveOrCopyImageGroupParameters MoveParameters
        {
            get
            {
                return Parameters as MoveOrCopyImageGroupParameters;
            }
        }

        /// <summary>
        /// The getter prefers the parameters' ContainerId. A value set through the setter is read
        /// back only when the parameters are not MoveOrCopyImageGroupParameters.
        /// </summary>
        protected override Guid ImageContainerId
        {
            get
            {
                return MoveParameters == null ? base.ImageContainerId : MoveParameters.ContainerId;
            }
            set
            {
                base.ImageContainerId = value;
            }
        }

        protected ImageOperation MoveOrCopyImageOperation
        {
            get
            {
                return MoveParameters.Operation;
            }
        }

        protected override void ExecuteCommand()
        {
            LockImage();

            // The snapshot list supplies the source pool and domain when SourceDomainId is not
            // given. It is also the set whose storage domain is rewritten after a move.
            List<DiskImage> images = DbFacade.Instance.GetSnapshotsByImageGroupId(MoveParameters.ImageGroupID);
            VDSReturnValue ret = null;

            // Copy
            if (MoveParameters.UseCopyCollapse)
            {
                // UseCopyCollapse, not the Operation value, chooses CopyImage. A Copy operation
                // without it still goes through MoveImageGroup, which receives the Operation. On
                // this path images[0] is read only when SourceDomainId has no value.
                ret =
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.CopyImage,
                        new CopyImageVDSCommandParameters(
                            DiskImage.storage_pool_id.Value,
                            MoveParameters.SourceDomainId.HasValue ? MoveParameters.SourceDomainId.Value : images[0].storage_id.Value,
                            MoveParameters.ContainerId,
                            MoveParameters.ImageGroupID,
                            Image.image_guid,
                            ImageGroupId,
                            Image.image_guid,
                            Image.description,
                            MoveParameters.StorageDomainId,
                            MoveParameters.CopyVolumeType,
                            MoveParameters.VolumeFormat,
                            MoveParameters.VolumeType,
                            MoveParameters.PostZero,
                            MoveParameters.ForceOverride,
                            StoragePool.compatibility_version.ToString()));
            }
            else
            {
                // Pool and group ID always come from the first snapshot, so a group with no
                // snapshots throws ArgumentOutOfRangeException on this path.
                ret =
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.MoveImageGroup,
                    new MoveImageGroupVDSCommandParameters(
                        images[0].storage_pool_id.Value,
                        MoveParameters.SourceDomainId.HasValue ? MoveParameters.SourceDomainId.Value : images[0].storage_id.Value,
                        images[0].image_group_id.Value,
                        MoveParameters.StorageDomainId,
                        MoveParameters.ContainerId,
                        MoveParameters.Operation,
                        MoveParameters.PostZero,
                        MoveParameters.ForceOverride,
                        StoragePool.compatibility_version.ToString()));
            }

            // On failure nothing is rewritten, no task is created and the image stays locked.
            if (ret.Succeeded)
            {
                AsyncTaskCreationInfo info = ret.CreationInfo;
                ReturnValue.InternalTaskIdList.Add(CreateTask(info, MoveParameters.ParentCommand));

                // On a move, or when called from ImportVm, ImportVmTemplate or CopyTemplate, update the storage domain of the images (an export leaves the VM's own disks where they are)
                if (MoveOrCopyImageOperation == ImageOperation.Move || MoveParameters.ParentCommand == VdcActionType.ImportVm || MoveParameters.ParentCommand == VdcActionType.ImportVmTemplate || MoveParameters.ParentCommand == VdcActionType.MoveOrCopyTemplate)
                {
                    // Move is successful. Need to change the storage domain ID in the DB
                    foreach (DiskImage image in images)
                    {
                        // The new domain is written as soon as the storage command is accepted,
                        // before the async task has finished.
                        image.storage_id = MoveParameters.StorageDomainId;
                        DbFacade.Instance.SaveDiskImage(image);
                    }
                }

                // Add a mapping for that disk image group so it will appear in the backup view
                if (MoveParameters.AddImageDomainMapping)
                {
                    DbFacade.Instance.Addimage_group_storage_domain_map(new image_group_storage_domain_map(MoveParameters.ImageGroupID, MoveParameters.StorageDomainId));
                }

                Succeeded = true;
            }
        }


        /// <summary>
        /// Builds the same kind of task record as the multiple-move command: running with a success
        /// result, carrying the parameters and this command's EntityId.
        /// </summary>
        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            AsyncTaskParameters parameters = new AsyncTaskParameters(asyncTaskCreationInfo,
                new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.running, asyncTaskCreationInfo.TaskID, Parameters));
            parameters.EntityId = Parameters.EntityId;
            Guid retval = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.moveImage, parameters, false);
            return retval;
        }

        protected override void EndWithFailure()
        {
            // If Copy failed, keep the original image as is. Otherwise, mark the image as Illegal
            if (MoveOrCopyImageOperation == ImageOperation.Copy)
            {
                // Unlocking gives back the source image. The mapping for the target is then
                // deleted using the same group and target domain pair that ExecuteCommand may have
                // added.
                UnLockImage();

                //remove images storage domain mapping if exists
                DbFacade.Instance.Removeimage_group_storage_domain_map(new image_group_storage_domain_map(MoveParameters.ImageGroupID, MoveParameters.StorageDomainId));
            }
            else
                MarkImageAsIllegal();

            // Set on both branches, so the end handling reports success whether the image was
            // unlocked or marked illegal.
            Succeeded = true;
        }
    }
}
