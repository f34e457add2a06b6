using System;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.AsyncTasks;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcUtils;


namespace VdcBLL
{
    /// <summary>
    /// Restores a drive to a snapshot: drops every image above the restored one from the database
    /// and asks storage to destroy them in one call.
    /// </summary>
    [InternalCommand]
    internal class RestoreFromSnapshotCommand : BaseImagesCommand
    {
        /// <summary>
        /// Empty means the image to restore has not been worked out yet; the ImageId getter fills
        /// it on first read.
        /// </summary>
        private Guid mImageIdToRestore = Guid.Empty;
        /// <summary>
        /// Set only when two images are mapped to the drive and the active one is a child of the
        /// requested image; then the other image is removed.
        /// </summary>
        private Guid mOtherImageId = Guid.Empty;
        /// <summary>
        /// Filled by AdditionalImageRemoveTreatment while snapshots are removed from the database,
        /// then sent to storage as one DestroyImage list.
        /// </summary>
        private List<Guid> _imagesToDelete = new List<Guid>();

        internal RestoreFromSnapshotCommand(ImagesContainterParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            base.ExecuteCommand();

            // The image map is saved only after the database removal and the storage request both
            // succeed; a failed storage call leaves Succeeded false.
            if (RemoveImages())
            {
                SaveImageVmMapToDb();
                Succeeded = true;
            }
        }      

        // remove all images that are mapped to the drive (except current)
        private void RemoveOtherMappedImages()
        {
            // if more than one images is mapped to the drive and none of it is default it means there previous snapshot try failed
            // if the active one failed he is already deleted well only leftover is other image
            DiskImage otherDiskImage;
            // Loops until no other image is mapped to the drive, so any number of leftovers are
            // removed, not just one.
            while ((otherDiskImage = GetOtherImageMappedToSameDrive()) != null)
            {       
                DbFacade.Instance.RemoveImageVmMap(otherDiskImage.image_guid, DiskImage.vm_guid);
                RemoveSnapshot(otherDiskImage); 
            }
        }

        private bool RemoveImages()
        {
            // Set image group id so we can delete by its id
            ((ImagesContainterParametersBase)Parameters).ImageGroupID = (Guid)DiskImage.image_group_id;

            // mOtherImageId is set as a side effect of reading ImageId, so ImageId must be read
            // before this point.
            if (mOtherImageId != Guid.Empty)
            {
                // remove the mapping to the other image and remove it and its parent's disks
                DbFacade.Instance.RemoveImageVmMap(mOtherImageId, DiskImage.vm_guid);
                // Walks up from the other image and stops at the parent of DiskImage, so that
                // parent and the images below it stay.
                RemoveOtherImageAndParents(mOtherImageId, DiskImage.ParentId);
            }
            else
            {
                // An inactive DiskImage may still have stray images mapped to its drive; they are
                // cleared before the children are removed.
                if (DiskImage.active == false)
                {
                    RemoveOtherMappedImages();
                }

                // first delete all of the holding image children
                RemoveChildren(Image.image_guid);
            }

            // removeImage from Irs
            return RemoveImagesInIrs();
        }

        private bool RemoveImagesInIrs()
        {
            // remove it from the storage
            try
            {
                // A null pool, domain or group id becomes Guid.Empty, so the storage call still
                // runs.
                Guid sp = DiskImage.storage_pool_id != null ? (Guid)DiskImage.storage_pool_id : System.Guid.Empty;
                Guid sd = DiskImage.storage_id != null ? (Guid)DiskImage.storage_id : System.Guid.Empty;
                Guid i = DiskImage.image_group_id != null ? (Guid)DiskImage.image_group_id : System.Guid.Empty;

                VDSReturnValue TSOpRetVal = Backend.Instance.ResourceManager.RunVdsCommand(
                    VdcCommon.VDSCommands.VDSCommandType.DestroyImage,
                    new VdcCommon.VDSCommands.DestroyImageVDSCommandParameters(sp, sd, i,
                                _imagesToDelete,
                                DiskImage.wipe_after_delete, true, StoragePool.compatibility_version.ToString())
                    );

                if (TSOpRetVal.Succeeded)
                {
                    ReturnValue.InternalTaskIdList.Add(CreateTask(TSOpRetVal.CreationInfo, Parameters.ParentCommand));
                }
                else
                    return false;
            }
            catch (VdcBLLException)
            {
                QLogger.Instance.Info(string.Format(
                    "{0} Image not exist in Irs", DiskImage.image_guid));
            }

            return true;
        }

        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            // create the async_tasks and insert the commands_entities
            AsyncTaskParameters p = new AsyncTaskParameters(asyncTaskCreationInfo,
                        new VdcDAL.async_tasks(parentCommand, AsyncTaskResultEnum.success, AsyncTaskStatusEnum.init,
                            asyncTaskCreationInfo.TaskID, Parameters));
            p.EntityId = Parameters.EntityId;
            Guid taskID = AsyncTaskManager.Instance.CreateTask(AsyncTaskType.deleteVolume, p, false);

            return taskID;
        }

        //We want to move the Images in image_holder table and in higher levels
        // Keep it in order to delete from FS in the Spm
        protected override void AdditionalImageRemoveTreatment(DiskImage snapshot)
        {
            // Keeps removal order, so storage gets the images in the same order they were removed
            // from the database.
            _imagesToDelete.Insert(_imagesToDelete.Count, snapshot.image_guid);
        }

        // remove the mapping to another image and remove it and its parent's versions
        private void RemoveOtherImageAndParents(Guid imageId, Guid lastParent)
        {
            DiskImage snapshot = DbFacade.Instance.GetSnapshotById(imageId);
            Guid parentId = snapshot.ParentId;

            RemoveSnapshot(snapshot);

            // Assumes lastParent is on the parent chain; if it is not, the loop runs until
            // GetSnapshotById fails.
            while (parentId != lastParent)
            {
                snapshot = DbFacade.Instance.GetSnapshotById(parentId);
                parentId = snapshot.ParentId;
                RemoveSnapshot(snapshot);
            }
        }

        private void SaveImageVmMapToDb()
        {
            DiskImage diskImage = DbFacade.Instance.GetImageByImageId(Image.image_guid);

            if (diskImage != null)
            {
                DbFacade.Instance.UpdateImageVmMap(new image_vm_map(true, diskImage.image_guid, ImageContainerId));
            }
            else
            {
                DbFacade.Instance.AddImageVmMap(new image_vm_map(true, Image.image_guid, ImageContainerId));
            }
        }

        // Hack: finds which image should be restored
        protected override Guid ImageId
        {
            get
            {
                // Worked out once and cached, so later reads return the same image even after the
                // mappings change.
                if (mImageIdToRestore == Guid.Empty)
                {
                    // default value
                    mImageIdToRestore = base.ImageId;

                    // get all images that are mapped to the selected drive
                    int mappedImagesQuantity = ImagesHandler.getImagesMappedToDrive(ImageContainerId, Drive, out DiskImage activeImage, out DiskImage otherImage);

                    // if more than one images is mapped to the drive and the baseImage is the parent of activeImage we switch because our state is not ok
                    if (mappedImagesQuantity == 2
                        && activeImage != null && otherImage != null
                        && activeImage.ParentId == base.ImageId)
                    {
                        // restore activeImage deleate otherImage
                        mImageIdToRestore = activeImage.image_guid;
                        mOtherImageId = otherImage.image_guid;
                    }
                }
                return mImageIdToRestore;
            }
        }
    }
}
