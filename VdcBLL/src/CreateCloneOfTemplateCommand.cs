/*
 * Creates a VM disk as a full copy of a template image instead of a snapshot layered on it. It
 * runs the inherited snapshot flow but skips the storage validity check. It sends a CopyImage
 * request that copies the template volume into the new image group on the destination domain, and
 * records the blank template as parent so the new disk is not linked to the template image. The
 * copy is tracked as an asynchronous copyImage task under the AddVm command.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    [InternalCommand]
    internal class CreateCloneOfTemplateCommand : CreateSnapshotFromTemplateCommand
    {
        internal CreateCloneOfTemplateCommand(CreateCloneOfTemplateParameters parameters)
            : base(parameters) { }

        private CreateCloneOfTemplateParameters CreateParameters
        {
            get { return Parameters as CreateCloneOfTemplateParameters; }
        }

        /// <summary>
        /// Starts from the template-based clone and then points both ParentId and it_guid at the
        /// blank template, whereas CreateSnapshotFromTemplateCommand links the new disk to the
        /// template image. The disk is placed on DestinationStorageDomainId, which prefers the
        /// domain given in the parameters.
        /// </summary>
        protected override DiskImage CloneDiskImage(Guid newImageGuid)
        {
            DiskImage diskImageCloned = base.CloneDiskImage(newImageGuid);
            diskImageCloned.storage_id = this.DestinationStorageDomainId;
            diskImageCloned.ParentId = VmTemplateHandler.BlankVmTemplateId;
            diskImageCloned.it_guid = VmTemplateHandler.BlankVmTemplateId;
            // Volume type and format come from the parameters when DiskImageBase is given;
            // otherwise they stay as copied from the source image. This path does not force Sparse
            // and COW as the base snapshot path does.
            if (CreateParameters.DiskImageBase != null)
            {
                diskImageCloned.volume_type = CreateParameters.DiskImageBase.volume_type;
                diskImageCloned.volume_format = CreateParameters.DiskImageBase.volume_format;
            }
            return diskImageCloned;
        }

        /// <summary>
        /// Left empty, so execution sends no GetImageInfo request for the template image.
        /// </summary>
        protected override void CheckImageValidity()
        {
        }

        /// <summary>
        /// Unlike the base version, this does not set the storage pool or task ids on the
        /// parameters; the pool comes from the cloned row.
        /// </summary>
        protected override bool CreateSnapshotInIrsServer()
        {
            DestinationImageId = Guid.NewGuid();
            mNewCreatedDiskImage = CloneDiskImage(DestinationImageId);

            Guid sp = mNewCreatedDiskImage.storage_pool_id.HasValue
                          ? mNewCreatedDiskImage.storage_pool_id.Value : Guid.Empty;
            try
            {
                // Copies Image.image_guid from its own domain and group into the new group
                // ImageGroupId under DestinationImageId on the destination domain. A missing
                // storage_id or image_group_id on DiskImage throws, and the catch below turns that
                // into CreateSnapshotFailed.
                VDSReturnValue res = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.CopyImage,
                                                                                    new CopyImageVDSCommandParameters(sp,
                                                                                                                        DiskImage.storage_id.Value,
                                                                                                                        VmTemplateId,
                                                                                                                        DiskImage.image_group_id.Value,
                                                                                                                        Image.image_guid,
                                                                                                                        ImageGroupId,
                                                                                                                        DestinationImageId,
                                                                                                                        CalculateImageDescription(),
                                                                                                                        DestinationStorageDomainId,
                                                                                                                        CopyVolumeType.InternalVol,
                                                                                                                        mNewCreatedDiskImage.volume_format,
                                                                                                                        mNewCreatedDiskImage.volume_type,
                                                                                                                        DiskImage.wipe_after_delete,
                                                                                                                        false,
                                                                                                                        StoragePool.compatibility_version.ToString()));
                if (res.Succeeded)
                {
                    // The copy task is registered with AddVm as its parent command; a request that
                    // fails returns false and leaves Succeeded unset.
                    ReturnValue.InternalTaskIdList.Add(CreateTask(res.CreationInfo, VdcActionType.AddVm));
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Every exception, including one from task creation, is logged with the source
                // image id and replaced by CreateSnapshotFailed without the original.
                QLogger.Instance.ErrorFormat("CreateCloneOfTemplateCommand::CreateSnapshotInIrsServer::Failed creating snapshot from image id -'{0}'", Image.image_guid);
                throw new VdcBLLException(VdcBllErrors.CreateSnapshotFailed);
            }

            return true;
        }

        /// <summary>
        /// Registers the storage task as a running copyImage task with result success, carrying
        /// this command's parameters and entity id.
        /// </summary>
        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            AsyncTaskParameters paraemters = new AsyncTaskParameters(asyncTaskCreationInfo, new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.running, asyncTaskCreationInfo.TaskID, Parameters));
            paraemters.EntityId = Parameters.EntityId;

            Guid taskId = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.copyImage, paraemters, false);

            return taskId;
        }
    }
}
