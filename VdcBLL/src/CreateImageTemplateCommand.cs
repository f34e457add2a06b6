/*
 * Copies a VM disk into a new template image. After the base step, ExecuteCommand asks storage to
 * copy the source image into a fresh image group and image id on the target storage domain, and
 * registers a copyImage async task. It then adds a template disk row, a disk image row and a
 * dynamic row for the copy, and locks the source image. Midway, DiskImage is switched to the last
 * image of the source chain, whose format, type and size feed the copy. EndWithFailure unlocks the
 * source and deletes the rows added for the destination.
 */
using System;
using System.Collections.Generic;
using VdcCommon.Interfaces;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.AsyncTasks;

namespace VdcBLL
{
    [InternalCommand]
    internal class CreateImageTemplateCommand : BaseImagesCommand
    {
        internal CreateImageTemplateCommand(CreateImageTemplateParameters parameters)
            : base(parameters)
        {
            // The template name is used by CalculateImageDescription.
            VmTemplateId = parameters.VmTemplateId;
            VmTemplateName = parameters.VmTemplateName;
        }

        /// <summary>
        /// With parameters of another type CreateParameters is null, and the base container id is
        /// used.
        /// </summary>
        protected override Guid ImageContainerId
        {
            get
            {
                return CreateParameters == null ? base.ImageContainerId : CreateParameters.VmTemplateId;
            }
        }

        protected CreateImageTemplateParameters CreateParameters
        {
            get
            {
                return Parameters as CreateImageTemplateParameters;
            }
        }

        /// <summary>
        /// Produces a new text on each call from the current local time. For a template named "web"
        /// the result is "_web_" followed by the time and "_template".
        /// </summary>
        protected override String CalculateImageDescription()
        {
            return String.Format("_{0}_{1}_template", VmTemplateName, DateTime.Now);
        }

        protected override void ExecuteCommand()
        {
            base.ExecuteCommand();
            // spUUID, tempSdUUID and imgUUID are read here, before DiskImage is reassigned, so the
            // copy source is the parameters' image. A missing pool or group id becomes Guid.Empty.
            Guid spUUID = DiskImage.storage_pool_id.HasValue ? DiskImage.storage_pool_id.Value : Guid.Empty;
            Guid tempSdUUID = DiskImage.image_group_id.HasValue ? DiskImage.image_group_id.Value : Guid.Empty; //The current group id
            Guid imgUUID = DiskImage.image_guid; //Current image UUID to duplicate
            // New group and image ids for the copy. dstTempSdUUID is later stored as the new row's
            // image_group_id.
            Guid dstTempSdUUID = Guid.NewGuid();
            DestinationImageId = Guid.NewGuid();

            // Kept so the parameters' image, not the chain's last image, is the one locked below.
            VdcDAL.DiskImage imageOfParameters = DiskImage;
            // The chain's snapshots are appended and DiskImage becomes the last entry. If
            // Snapshots ends up empty, indexing Count - 1 throws ArgumentOutOfRangeException.
            DiskImage.Snapshots.AddRange(ImagesHandler.getAllImageSnapshots(DiskImage.image_guid, DiskImage.it_guid));
            DiskImage = (DiskImage)(DiskImage.Snapshots[DiskImage.Snapshots.Count - 1]);

            // Built with the new id; its description is the one sent to storage.
            VdcDAL.DiskImage diskImage = CloneDiskImage(DestinationImageId);

            // Source and destination domain are both CreateParameters.StorageDomainId. The volume
            // is shared, and the format, type and wipe flag come from the chain's last image.
            VDSReturnValue vdsRetVal =
                            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.CopyImage,
                                                                           new CopyImageVDSCommandParameters(spUUID,
                                                                                                             CreateParameters.StorageDomainId, CreateParameters.VmId,
                                                                                                             tempSdUUID, imgUUID,
                                                                                                             dstTempSdUUID,
                                                                                                             DestinationImageId,
                                                                                                             diskImage.description,
                                                                                                             CreateParameters.StorageDomainId,
                                                                                                             CopyVolumeType.SharedVol,
                                                                                                             DiskImage.volume_format, DiskImage.volume_type, DiskImage.wipe_after_delete, false, StoragePool.compatibility_version.ToString()));
            // The copyImage task id goes to InternalTaskIdList so the parent command can follow
            // the copy.
            ReturnValue.InternalTaskIdList.Add(CreateTask(vdsRetVal.CreationInfo, CreateParameters.ParentCommand));

            // The new row joins the new group, carries the VM snapshot id and hangs directly under
            // the blank template, with no chain of its own.
            diskImage.image_group_id = dstTempSdUUID;
            diskImage.vm_snapshot_id = CreateParameters.VmSnapshotId;
            diskImage.ParentId = ImagesHandler.BlankImageTemplateId;
            diskImage.it_guid = ImagesHandler.BlankImageTemplateId;

            // The copied image's id fills both image-id arguments. The container is the template
            // from ImageContainerId.
            var newTemplateDiskImage = new DiskImageTemplate(diskImage.image_guid,
                                                             ImageContainerId,
                                                             diskImage.internal_drive_mapping,
                                                             diskImage.image_guid,
                                                             String.Empty,
                                                             String.Empty,
                                                             Now,
                                                             diskImage.actual_size,
                                                             diskImage.description,
                                                             default(bool?));
            DbFacade.Instance.addVmTemplateDisk(newTemplateDiskImage);

            DbFacade.Instance.AddDiskImage(diskImage);

            // actual_size is taken from the chain's last image, not from the clone.
            var dynamic = new DiskImageDynamic { image_id = diskImage.image_guid, actual_size = DiskImage.actual_size };
            DbFacade.Instance.AddDiskImageDynamic(dynamic);

			// Image stays locked until the clone task ends; EndWithFailure unlocks it.
			// The image of the parameters, which the end phases unlock (DiskImage is the chain's last image here).
			SetImageStatus(imageOfParameters, ImageStatus.LOCKED);

            Succeeded = true;
        }

        /// <summary>
        /// Same as the other commands' task creation, except the task is registered as copyImage.
        /// </summary>
        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            var taskParams = new AsyncTaskParameters(asyncTaskCreationInfo, new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.unknown, asyncTaskCreationInfo.TaskID, Parameters));
            taskParams.EntityId = Parameters.EntityId;
            Guid createdTaskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.copyImage, taskParams, false);
            return createdTaskID;
        }

        /// <summary>
        /// Unlocks the source first, then reloads VmTemplate and removes the template disk row by
        /// DestinationImageId and template. The dynamic row is deleted only if found, and the disk
        /// image only if DestinationDiskImage exists. Succeeded is set to true even on this path.
        /// </summary>
        protected override void EndWithFailure()
        {
            //unlock image
            UnLockImage();

            VmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(VmTemplateId);
            DbFacade.Instance.removeVmTemplateDisk(DestinationImageId, VmTemplateId);

            if (DestinationDiskImage != null && DbFacade.Instance.GetDiskImageDynamicByImageId(DestinationDiskImage.image_guid) != null)
            {
                DbFacade.Instance.RemoveDiskImageDynamic(DestinationDiskImage.image_guid);
            }

            if (DestinationDiskImage != null)
            {
                DbFacade.Instance.RemoveDiskImage(DestinationDiskImage.image_guid);
            }

            Succeeded = true;
        }
    }
}
