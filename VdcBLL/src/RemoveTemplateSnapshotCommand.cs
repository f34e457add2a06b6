/*
 * Deletes a template disk's image group from one storage domain through the DeleteImageGroup host
 * command and registers the async deleteImage task it returns. Pool, domain, image group and wipe
 * flag all come from the parameters, which RemoveAllVmTemplateImageTemplatesCommand fills for each
 * domain in turn.
 */
using System;
using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;

namespace VdcBLL
{
    [InternalCommand]
    internal class RemoveTemplateSnapshotCommand : BaseImagesCommand
    {
        internal RemoveTemplateSnapshotCommand(ImagesContainterParametersBase parameters)
            : base(parameters)
        {
        }

        protected ImagesContainterParametersBase ImagesContainerParameters
        {
            get
            {
                return Parameters as ImagesContainterParametersBase;
            }
        }

        protected override Guid ImageContainerId
        {
            get
            {
                // Unlike RemoveImageCommand, the container id comes from the parameters in every
                // phase.
                return ImagesContainerParameters.ContainerId;
            }
            set
            {
                base.ImageContainerId = value;
            }
        }
        
        protected override void ExecuteCommand()
        {
            if (DiskImage != null)
            {
                // The loaded image's storage_id is switched to the domain in the parameters before
                // the host command runs.
                DiskImage.storage_id = StorageDomainParametersBaseData.StorageDomainId;
            }

            VDSReturnValue TSOpRetVal = Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.DeleteImageGroup,
                new VdcCommon.VDSCommands.DeleteImageGroupVDSCommandParameters(ImagesActionsParametersBaseValue.StoragePoolId,
                                ImagesActionsParametersBaseValue.StorageDomainId,
                                ImagesActionsParametersBaseValue.ImageGroupID,
                                ImagesContainerParameters.WipeAfterDelete, 
                                false,
                                StoragePool.compatibility_version.ToString())
                                
                );

            if (TSOpRetVal.Succeeded)
            {
                // The task is always filed under RemoveVmTemplate, whatever parent command the
                // parameters name; on failure Succeeded stays false and no task is added.
                ReturnValue.InternalTaskIdList.Add(CreateTask(TSOpRetVal.CreationInfo, VdcActionType.RemoveVmTemplate));
                Succeeded = true;
            }
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            // create the async_tasks and insert the commands_entities
            AsyncTaskParameters p = new AsyncTaskParameters(asyncTaskCreationInfo,
                        new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.init,
                            asyncTaskCreationInfo.TaskID, Parameters));
            p.EntityId = Parameters.EntityId;
            // The async_tasks record starts in init state with a success result and carries this
            // command's parameters.
            Guid taskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.deleteImage, p, false);

            return taskID;
        }
    }
}
