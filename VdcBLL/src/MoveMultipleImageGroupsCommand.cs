/*
 * Moves several image groups to another storage domain with one storage command and tracks the
 * move as an asynchronous task. ExecuteCommand locks every listed image and sends the move, using
 * the first image's pool and domain as the source. On success it registers a moveImage task and
 * reports its ID. When the task ends, EndSuccessfully reloads every snapshot of each moved group
 * and sets it OK on the target domain, while EndWithFailure sets the listed images OK.
 */
using System;
using System.Collections.Generic;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class MoveMultipleImageGroupsCommand : BaseImagesCommand
    {
        internal MoveMultipleImageGroupsCommand(MoveMultipleImageGroupsParameters parameters)
            : base(parameters)
        { }

        private MoveMultipleImageGroupsParameters MoveParameters
        {
            get
            {
                return Parameters as MoveMultipleImageGroupsParameters;
            }
        }

        /// <summary>
        /// While the parameters are MoveMultipleImageGroupsParameters, the getter returns their
        /// ContainerId and ignores any value stored through the setter.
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

        protected override void ExecuteCommand()
        {
            foreach (DiskImage image in MoveParameters.ImagesList)
            {
                SetImageStatus(image, ImageStatus.LOCKED);
            }

            // Source pool and domain come from the first image only. An empty list therefore
            // throws, and a null storage_pool_id or storage_id throws InvalidOperationException
            // from .Value.
            VDSReturnValue ret = Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.MoveMultipleImageGroups,
                new MoveMultipleImageGroupsVDSCommandParameters(
                    MoveParameters.ImagesList[0].storage_pool_id.Value,
                    MoveParameters.ImagesList[0].storage_id.Value,
                    MoveParameters.ImagesList,
                    MoveParameters.StorageDomainId,
                    MoveParameters.ContainerId));

            // On failure no task is created, the images stay LOCKED and Succeeded stays false.
            if (ret.Succeeded)
            {
                AsyncTaskCreationInfo info = ret.CreationInfo;
                ReturnValue.InternalTaskIdList.Add(
                    CreateTask(info, MoveParameters.ParentCommand));
                Succeeded = true;
            }
        }

        /// <summary>
        /// Wraps the creation info in a task record that starts as running with a success result.
        /// The record carries the command parameters and takes on the command's EntityId.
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
            // A failed move of multiple images leaves them in a non deterministic state,
            // cannot rely on them to be LOCKED or UP
            foreach (DiskImage image in MoveParameters.ImagesList)
            {
                SetImageStatus(image, ImageStatus.OK);
            }
            Succeeded = true;
        }

        protected override void EndSuccessfully()
        {
            List<DiskImage> images = null;
            foreach (DiskImage disk in MoveParameters.ImagesList)
            {
                // Reloads the whole group from the DB, so every snapshot in the group is updated,
                // not only the image object passed in the list.
                images = DbFacade.Instance.GetSnapshotsByImageGroupId(disk.image_group_id.Value);
                foreach (DiskImage image in images)
                {
                    image.storage_id = MoveParameters.StorageDomainId;
                    SetImageStatus(image, ImageStatus.OK);
                }
            }
            Succeeded = true;
        }
    }
}
