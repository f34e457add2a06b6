/*
 * Deletes one disk image group from storage through the DeleteImageGroup host command, registers
 * the resulting async deleteImage task, and removes the image and its snapshot chain from the
 * database. The database removal runs at once unless the parent command is one of three that wait
 * for storage. For DisconnectVmDevice it runs in the end phase instead, on success or failure
 * alike. ImageContainerId comes from the parameters while executing and from the base class in
 * other phases.
 */
using System;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [InternalCommand]
    internal class RemoveImageCommand : BaseImagesCommand
    {
        internal RemoveImageCommand(RemoveImageParameters parameters)
            : base(parameters)
        {
            // A DiskImage given in the parameters wins over the one the base class holds.
            DiskImage = RemoveImageParameters.DiskImage ?? DiskImage;
            // If StoragePoolId wasn't provided - fetch it from the Image
            if (!StoragePoolId.HasValue || StoragePoolId == Guid.Empty)
            {
                // Example: with no pool id in the parameters and an image with no storage_pool_id,
                // StoragePoolId becomes Guid.Empty; a null DiskImage gives the same.
                Guid spId = DiskImage == null || !DiskImage.storage_pool_id.HasValue ? Guid.Empty : DiskImage.storage_pool_id.Value;

                StoragePoolId = spId;
            }
        }

        private RemoveImageParameters RemoveImageParameters
        {
            get
            {
                return Parameters as RemoveImageParameters;
            }
        }

        protected override Guid ImageContainerId
        {
            get
            {
                // when executing the command take the container id from the parameters (and not from DB) 
                if (ActionState == CommandActionState.EXECUTE)
                {
                    return RemoveImageParameters.ContainerId;
                }
                else
                {
                    return base.ImageContainerId;
                }
            }
            set
            {
                base.ImageContainerId = value;
            }
        }

        protected override void ExecuteCommand()
        {
            // DiskImage can be null in data base conection error/removal of all VMs while VM was initializing
            if (DiskImage != null)
            {
                VDSReturnValue TSOpRetVal = Backend.Instance.ResourceManager.RunVdsCommand(
                    VdcCommon.VDSCommands.VDSCommandType.DeleteImageGroup,
                    new VdcCommon.VDSCommands.DeleteImageGroupVDSCommandParameters((Guid)DiskImage.storage_pool_id,
                                (Guid)DiskImage.storage_id, (Guid)DiskImage.image_group_id, DiskImage.wipe_after_delete, RemoveImageParameters.ForceDelete, StoragePool.compatibility_version.ToString()));
                // If the host command fails, the method returns with Succeeded left unset and no
                // task created.
                if (TSOpRetVal.Succeeded)
                {
                    ReturnValue.InternalTaskIdList.Add(CreateTask(TSOpRetVal.CreationInfo, RemoveImageParameters.ParentCommand));

                    // Do not remove image from DB, parent command (DisconnectVMDevice) will wait until we succeed on remove in IRS         
                    if (Parameters.ParentCommand != VdcActionType.DisconnectVmDevice &&
                        Parameters.ParentCommand != VdcActionType.MergeVmDiskSnapshots &&
                        Parameters.ParentCommand != VdcActionType.CloneAndRemoveImage)
                    {
                        RemoveImageFromDB();
                    }
                }
                else
                    return;
            }
            else
            {
                // A null image is logged and the command still reports success.
                QLogger.Instance.Warn("RemoveImageCommand::ExecuteCommand: DiskImage is null, nothing to remove");
            }
            Succeeded = true;
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            // create the async_tasks and insert the commands_entities
            AsyncTaskParameters p = new AsyncTaskParameters(asyncTaskCreationInfo,
                        new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.init,
                            asyncTaskCreationInfo.TaskID, Parameters));
            p.EntityId = Parameters.EntityId;
            // The task is registered as a deleteImage task whose record starts in init state with
            // a success result and carries this command's parameters and entity id.
            Guid taskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.deleteImage, p, false);

            return taskID;
        }

        private void RemoveImageFromDB()
        {
            if (DiskImage != null)
            {
                // Remove snapshot and parents if it is needed 
                Guid itID = DiskImage.it_guid;

                DbFacade.Instance.RemoveDiskImageDynamic(DiskImage.image_guid);

                Guid id = DiskImage.image_guid;

                // Walks up from this image through ParentId, clearing children and the snapshot at
                // each level, and stops at the template image (it_guid), which is kept, or at
                // Guid.Empty. Example: template T, snapshot A over T and B over A, with image B:
                // removes B's children and B, then A's children and A, then stops at T.
                while (id != itID && id != Guid.Empty)
                {
                    RemoveChildren(id);
                    DiskImage snapshot = DbFacade.Instance.GetSnapshotById(id);
                    if (snapshot != null)
                    {
                        RemoveSnapshot(snapshot);
                        id = snapshot.ParentId;
                    }
                    else
                    {
                        // A missing snapshot row ends the walk, since there is no ParentId to
                        // follow.
                        id = Guid.Empty ;
                        QLogger.Instance.WarnFormat("RemoveImageCommand::RemoveImageFromDB: 'image' (snapshot of image '{0}') is null, cannot remove it.", DiskImage.image_guid);
                    }
                }
            }
            else
            {
                QLogger.Instance.Warn("RemoveImageCommand::RemoveImageFromDB: DiskImage is null, nothing to remove.");
            }
        }

        protected override void EndSuccessfully()
        {
            // Only a DisconnectVmDevice parent has its database removal done here;
            // MergeVmDiskSnapshots and CloneAndRemoveImage parents get none from this command.
            if (RemoveImageParameters != null && RemoveImageParameters.ParentCommand == VdcActionType.DisconnectVmDevice)
            {
                RemoveImageFromDB();
            }
            Succeeded = true;
        }

        protected override void EndWithFailure()
        {            
            // A failed storage task is handled the same way as a successful one: rows are removed
            // and Succeeded is set.
            if (RemoveImageParameters != null && RemoveImageParameters.ParentCommand == VdcActionType.DisconnectVmDevice)
            {
                RemoveImageFromDB();
            }
            Succeeded = true;
        }
    }
}
