/*
 * Takes a snapshot of a VM disk image. Storage creates a new sparse COW volume in the same image
 * group on top of the current image. The database then records the new image, while the old one
 * loses its VM mapping. mNewCreatedDiskImage is built in CreateSnapshotInIrsServer and written by
 * ExecuteCommand, and subclasses change it through CloneDiskImage, DestinationStorageDomainId and
 * ProcessOldImageFromDb. On failure the end phase reverts tasks, maps the parent image back and
 * removes the new row.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;
using VdcDAL.DbBroker;
using VdcUtils;
using System.ServiceModel;
using System.Collections.Generic;
using VdcDAL;

namespace VdcBLL
{
    [InternalCommand]
    internal class CreateSnapshotCommand : BaseImagesCommand
    {
        protected DiskImage mNewCreatedDiskImage;
        private string mDescription = string.Empty;

        internal CreateSnapshotCommand(ImagesActionsParametersBase parameters)
            : base(parameters)
        {
            mDescription = parameters.Description;
            // The description also names the snapshot and later replaces the old image's
            // description.
            SnapshotName = mDescription;
        }

        protected ImagesContainterParametersBase ImagesContainterParameters
        {
            get { return Parameters as ImagesContainterParametersBase; }
        }

        protected override void ExecuteCommand()
        {
            base.ExecuteCommand();
            // A refused snapshot returns Guid.Empty. A storage request that fails without throwing
            // leaves Succeeded unchanged and adds nothing to the database.
            if (CanCreateSnapshot())
            {
                if (CreateSnapshotInIrsServer())
                {
                    // The old image is updated and unmapped before the new image and its mapping
                    // are added.
                    ProcessOldImageFromDb();
                    AddDiskImageToDb(mNewCreatedDiskImage);
                    Succeeded = true;
                }
            }
            else
            {
                ActionReturnValue = Guid.Empty;
            }
        }

        /// <summary>
        /// Reads the domain from mNewCreatedDiskImage, so it must only be read after that field is
        /// assigned.
        /// </summary>
        protected virtual Guid DestinationStorageDomainId
        {
            get { return mNewCreatedDiskImage.storage_id.HasValue ? mNewCreatedDiskImage.storage_id.Value : Guid.Empty; }
        }

        protected virtual bool CreateSnapshotInIrsServer()
        {
            DestinationImageId = Guid.NewGuid();
            mNewCreatedDiskImage = CloneDiskImage(DestinationImageId);
            // Has no effect with this class's getter, but lets a subclass override of
            // DestinationStorageDomainId move the new image to another domain.
            mNewCreatedDiskImage.storage_id = DestinationStorageDomainId;
            StoragePoolId = mNewCreatedDiskImage.storage_pool_id.HasValue ? mNewCreatedDiskImage.storage_pool_id.Value : Guid.Empty;

            ImagesActionsParametersBaseValue.StoragePoolId = StoragePoolId.Value;

            // Snapshots made by this path are always sparse COW volumes, whatever the source
            // format.
            mNewCreatedDiskImage.volume_type = VolumeType.Sparse;
            mNewCreatedDiskImage.volume_format = VolumeFormat.COW;

            try
            {
                VDSReturnValue res = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.CreateSnapshot, new CreateSnapshotVDSCommandParameters(StoragePoolId.Value,
                    DestinationStorageDomainId,
                    ImageGroupId,
                    Image.image_guid,
                    DiskImage.size,
                    mNewCreatedDiskImage.volume_type,
                    mNewCreatedDiskImage.volume_format,
                    mNewCreatedDiskImage.disk_type,
                    (Guid)DiskImage.image_group_id,
                    DestinationImageId,
                    CalculateImageDescription(),
                    StoragePool.compatibility_version.ToString()));

                if (res.Succeeded)
                {
                    // The parameters end up with exactly one task id, created under the parent
                    // command they name, and the same id is reported in the return value.
                    ImagesActionsParametersBaseValue.TaskIds = new List<System.Guid>();
                    ImagesActionsParametersBaseValue.TaskIds.Add(CreateTask(res.CreationInfo, ImagesActionsParametersBaseValue.ParentCommand));
                    ReturnValue.InternalTaskIdList.Add(ImagesActionsParametersBaseValue.TaskIds[0]);

                    // An empty destination id raises an exception that the catch below turns into
                    // CreateSnapshotFailed.
                    if (DestinationImageId == Guid.Empty)
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception is logged with the source image id and replaced by
                // CreateSnapshotFailed without the original.
                QLogger.Instance.ErrorFormat("CreateSnapshotCommand::CreateSnapshotInIrsServer::Failed creating snapshot from image id -'{0}'", Image.image_guid);
                throw new VdcBLLException(VdcBllErrors.CreateSnapshotFailed);
            }

            return true;
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            AsyncTaskParameters paraemters = new AsyncTaskParameters(asyncTaskCreationInfo, new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.running, asyncTaskCreationInfo.TaskID, Parameters));
            paraemters.EntityId = Parameters.EntityId;

            Guid taskId = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.copyImage, paraemters, false);

            return taskId;
        }

        /// <summary>
        /// A null description is not equal to string.Empty, so it also overwrites. Image and
        /// DiskImage are the same object here unless a subclass assigned DiskImage, so
        /// SaveDiskImage stores the new description too.
        /// </summary>
        protected virtual void ProcessOldImageFromDb()
        {
            if (mDescription != string.Empty)
            {
                Image.description = mDescription;
            }
            DiskImage.lastModified = Now;
            DbFacade.Instance.SaveDiskImage(DiskImage);
            DbFacade.Instance.RemoveImageVmMap(Image.image_guid, ImageContainerId);
        }

        protected override void EndWithFailure()
        {
            RevertTasks();

            // The mapping is repaired only when the new image's container is a VM. Example: a
            // snapshot D taken of image P has ParentId P, and when P differs from D's it_guid, P
            // is mapped back as active. A disk made from a template image has ParentId equal to
            // it_guid, so nothing is remapped.
            if (DestinationDiskImage != null && DbFacade.Instance.GetVmStaticById(DestinationDiskImage.container_guid) != null)
            {
                DbFacade.Instance.RemoveImageVmMap(DestinationImageId, DestinationDiskImage.container_guid);
                if (DestinationDiskImage.ParentId != Guid.Empty && DestinationDiskImage.ParentId != DestinationDiskImage.it_guid)
                {
                    DbFacade.Instance.AddImageVmMap(new image_vm_map(true, DestinationDiskImage.ParentId, DestinationDiskImage.container_guid));
                }
            }

            base.EndWithFailure();
        }
    }
}
