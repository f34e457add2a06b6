/*
 * Adds a new, empty disk image to a VM. ExecuteCommand gives the image a fresh image group and
 * calls ProcessImageInIrs, which asks storage to create the volume and registers a createVolume
 * async task. Only if that step reports success does it write a DiskImage row built from the
 * parameters' DiskInfo, marked active and ILLEGAL. Subclasses override ProcessImageInIrs to
 * replace the storage step but keep the database part. On failure, EndWithFailure drops the
 * image's dynamic row, if any, and reverts the tasks before the base failure handling.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.AsyncTasks;

namespace VdcBLL
{
    [InternalCommand]
    internal class AddImageFromScratchCommand : CreateSnapshotCommand
    {
        /// <summary>
        /// Cache for the Image property; it stays null until the first read.
        /// </summary>
        private DiskImageTemplate mTemplate;

        internal AddImageFromScratchCommand(AddImageFromScratchParameters parameters)
            : base(parameters)
        {
            // The command acts on the master VM named in the parameters. Vm.storage_pool_id and
            // Vm.vmt_guid used later come from that VM.
            VmId = parameters.MasterVmId;
        }

        private AddImageFromScratchParameters AddImageFromScratchParameters
        {
            get
            {
                return Parameters as AddImageFromScratchParameters;
            }
        }

        protected override void ExecuteCommand()
        {
            // ImageGroupId must be set before ProcessImageInIrs, which passes it to storage. A new
            // Guid per run means every added disk lands in its own group.
            ImageContainerId = Vm.vmt_guid;
            ImageGroupId = Guid.NewGuid();

            // When the storage step fails, no row is written and Succeeded is not set here.
            if (ProcessImageInIrs())
            {
                // image_guid is the DestinationImageId chosen in ProcessImageInIrs, so the row
                // names the same volume that storage was asked to create. The disk starts ILLEGAL.
                mNewCreatedDiskImage = new DiskImage()
                {
                    image_guid = DestinationImageId,
                    internal_drive_mapping = AddImageFromScratchParameters.DiskInfo.internal_drive_mapping,
                    boot = AddImageFromScratchParameters.DiskInfo.boot,
                    disk_interface = AddImageFromScratchParameters.DiskInfo.disk_interface,
                    propagate_errors = AddImageFromScratchParameters.DiskInfo.propagate_errors,
                    wipe_after_delete = AddImageFromScratchParameters.DiskInfo.wipe_after_delete,
                    vm_guid = VmId,
                    image_group_id = ImageGroupId,
                    storage_pool_id = Vm.storage_pool_id,
                    storage_id = AddImageFromScratchParameters.StorageDomainId,
                    size = AddImageFromScratchParameters.DiskInfo.size,
                    volume_type = AddImageFromScratchParameters.DiskInfo.volume_type,
                    volume_format = AddImageFromScratchParameters.DiskInfo.volume_format,
                    disk_type = AddImageFromScratchParameters.DiskInfo.disk_type,
                    description = CalculateImageDescription(),
                    creation_date = Now,
                    lastModified = Now,
                    active = true,
                    imageStatus = ImageStatus.ILLEGAL,
                    vm_snapshot_id = AddImageFromScratchParameters.VmSnapshotId
                };

                AddDiskImageToDb(mNewCreatedDiskImage);

                Succeeded = true;
            }
        }


        /// <summary>
        /// DestinationImageId is assigned before the call because the same id goes to storage and,
        /// afterwards, into the DB row. On success, TaskIds is replaced by a new list holding
        /// exactly the one created task. That id is also put in InternalTaskIdList so the caller
        /// can follow it. On failure no task is made.
        /// </summary>
        protected virtual bool ProcessImageInIrs()
        {
            //Create asyncTask
            DestinationImageId = Guid.NewGuid();

            VDSReturnValue vdsRetVal =
                Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.CreateImage,
                    new CreateImageVDSCommandParameters(Vm.storage_pool_id, AddImageFromScratchParameters.StorageDomainId, ImageGroupId,
                                       AddImageFromScratchParameters.DiskInfo.size, AddImageFromScratchParameters.DiskInfo.volume_type, AddImageFromScratchParameters.DiskInfo.volume_format,
                                       AddImageFromScratchParameters.DiskInfo.disk_type, DestinationImageId, CalculateImageDescription(), StoragePool.compatibility_version.ToString()));
            if (vdsRetVal.Succeeded)
            {
                AddImageFromScratchParameters.TaskIds = new List<Guid>();
                AddImageFromScratchParameters.TaskIds.Add(CreateTask(vdsRetVal.CreationInfo, AddImageFromScratchParameters.ParentCommand));
                ReturnValue.InternalTaskIdList.Add(AddImageFromScratchParameters.TaskIds[0]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the storage creation info in an async_tasks record with result success and status
        /// unknown. It copies the command's EntityId and registers the task as createVolume.
        /// </summary>
        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            var taskParams = new AsyncTaskParameters(asyncTaskCreationInfo, new async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.unknown, asyncTaskCreationInfo.TaskID, Parameters));
            taskParams.EntityId = Parameters.EntityId;

            // calling constructor of the AsyncTask
            Guid createdTaskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.createVolume, taskParams, false);
            return createdTaskID;
        }

        /// <summary>
        /// Loads the blank template's image for ImageId on first read and reuses it afterwards. A
        /// null result is not cached, so the next read queries again.
        /// </summary>
        protected override IImage Image
        {
            get
            {
                if (mTemplate == null)
                {
                    mTemplate = DbFacade.Instance.getImageTemplate(ImagesHandler.BlankImageTemplateId, ImageId);
                }
                return mTemplate;
            }
        }

        /// <summary>
        /// The dynamic row is removed only if a destination image exists and a row for it is found.
        /// Task reverting follows, and the base failure handling runs last.
        /// </summary>
        protected override void EndWithFailure()
        {
            if (DestinationDiskImage != null && DbFacade.Instance.GetDiskImageDynamicByImageId(DestinationDiskImage.image_guid) != null)
            {
                DbFacade.Instance.RemoveDiskImageDynamic(DestinationDiskImage.image_guid);
            }

            RevertTasks();
            base.EndWithFailure();
        }
    }
}
