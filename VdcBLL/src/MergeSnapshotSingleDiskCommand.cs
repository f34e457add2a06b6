/*
 * Merges one image, DiskImage, into DestinationDiskImage. ExecuteCommand sends MergeSnapshots to
 * storage and, when creation info is returned, registers a mergeSnapshots task under
 * MergeSnapshot. On successful end, the database chain is relinked. The images between the
 * destination and the source's parent are removed, and the destination takes the source's parent
 * together with the format, type and disk type of the last image removed. On failure the database
 * is left unchanged.
 */
using System;
using VdcCommon.VDSCommands;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;


namespace VdcBLL
{
    [InternalCommand]
    internal class MergeSnapshotSingleDiskCommand : BaseImagesCommand
    {
        internal MergeSnapshotSingleDiskCommand(ImagesContainterParametersBase parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteCommand()
        {
            // Missing pool, domain or group ids are sent as Guid.Empty.
            Guid spUUID = DiskImage.storage_pool_id.HasValue ? DiskImage.storage_pool_id.Value : Guid.Empty;
            Guid sdUUID = DiskImage.storage_id.HasValue ? DiskImage.storage_id.Value : Guid.Empty;
            Guid imgGroupId = DiskImage.image_group_id.HasValue ? DiskImage.image_group_id.Value : Guid.Empty;

            VDSReturnValue vdsRetVal =
                Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.MergeSnapshots,
                    new MergeSnapshotsVDSCommandParameters(spUUID, sdUUID, VmId, imgGroupId, DiskImage.image_guid, DestinationDiskImage.image_guid, DiskImage.wipe_after_delete, StoragePool.compatibility_version.ToString()));

            // A task is registered only when storage returned creation info. Succeeded follows the
            // storage result either way.
            if (vdsRetVal != null && vdsRetVal.CreationInfo != null)
            {
                // The parent is always MergeSnapshot, whatever ParentCommand the parameters hold.
                ReturnValue.InternalTaskIdList.Add(CreateTask(vdsRetVal.CreationInfo, VdcActionType.MergeSnapshot));
            }

            Succeeded = vdsRetVal.Succeeded;
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            var taskParams = new AsyncTaskParameters(asyncTaskCreationInfo, new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.unknown, asyncTaskCreationInfo.TaskID, Parameters));
            taskParams.EntityId = Parameters.EntityId;

            // calling constructor of the AsyncTask
            Guid createdTaskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.mergeSnapshots, taskParams, false);
            return createdTaskID;
        }

        protected override void EndSuccessfully()
        {
            if (DestinationDiskImage != null)
            {
                DiskImage currentImage = DestinationDiskImage;
                // Walks up from the destination until it reaches the source's parent, removing
                // each image on the way, the source included. Example: chain P, S (source), A, D
                // (destination). From D it removes A, then S, and stops because S.ParentId is P.
                // If the destination already shares the source's parent, the loop does nothing and
                // currentImage stays the destination itself.
                while (currentImage.ParentId != DiskImage.ParentId)
                {
                    currentImage = DbFacade.Instance.GetSnapshotById(currentImage.ParentId);
                    DbFacade.Instance.RemoveDiskImage(currentImage.image_guid);
                }

                // Copied from the last image removed, which is the source in the example above.
                // The destination is then reattached to the source's parent.
                DestinationDiskImage.volume_format = currentImage.volume_format;
                DestinationDiskImage.volume_type = currentImage.volume_type;
                DestinationDiskImage.disk_type = currentImage.disk_type;
                DestinationDiskImage.ParentId = DiskImage.ParentId;
                DbFacade.Instance.SaveDiskImage(DestinationDiskImage);
            }

            Succeeded = true;
        }

        /// <summary>
        /// Nothing is undone on failure, and Succeeded is still set to true.
        /// </summary>
        protected override void EndWithFailure()
        {
            Succeeded = true;
        }
    }
}
