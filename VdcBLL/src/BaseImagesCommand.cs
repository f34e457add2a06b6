/*
 * Provides the shared state and steps for commands that act on a disk image of a VM or template.
 * It resolves the source image, its container and group, and the destination image, each loaded
 * lazily from the database and cached. Execution first resolves the container and then asks
 * storage through GetImageInfo whether the source image is usable. Subclasses build the new image
 * with CloneDiskImage, persist it with AddDiskImageToDb and lock or unlock the source around
 * asynchronous work. The end phase either refreshes the destination from storage and marks it OK,
 * or deletes the destination row; in both cases it unlocks the source when one is known.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class BaseImagesCommand : StorageDomainCommandBase
    {
        /// <summary>
        /// Cached destination image, filled on the first read of DestinationDiskImage and never
        /// cleared.
        /// </summary>
        private DiskImage _destinationImage;
        /// <summary>
        /// Cached source image; it stays null while no image or snapshot row matches ImageId, so
        /// the lookup repeats on each read.
        /// </summary>
        private IImage mImage;
        private readonly Guid mImageId;
        private DiskImage _diskImage;
        /// <summary>
        /// Empty means the container is not yet known, and InitImageContainer then fills it from
        /// the image.
        /// </summary>
        private Guid mImageContainerId = Guid.Empty;
        private readonly string mDrive = ImagesHandler.DefaultDriveName;
        private Guid _destinationImageId = Guid.Empty;
        private Guid _imageGroupId = Guid.Empty;

        internal BaseImagesCommand(ImagesContainterParametersBase parameters) : base(parameters)
        {
            mImageContainerId = parameters.ContainerId;
            mImageId = parameters.ImageId;
            mDrive = parameters.Drive;
            VmId = mImageContainerId;
            // Set last because reading DiskImage loads Image by mImageId, which must already be
            // assigned; a missing image or pool id gives Guid.Empty.
            StoragePoolId = DiskImage == null || !DiskImage.storage_pool_id.HasValue ? Guid.Empty : DiskImage.storage_pool_id.Value;
        }

        internal BaseImagesCommand(ImagesActionsParametersBase parameters)
            : base(parameters)
        {
            // Only the image id is taken here; the container id stays Empty until
            // InitImageContainer or a subclass sets it.
            mImageId = parameters.ImageId;
        }

        protected ImagesActionsParametersBase ImagesActionsParametersBaseValue
        {
            get { return Parameters as ImagesActionsParametersBase; }
        }

        protected virtual IImage Image
        {
            get
            {
                // Looks in the image table first and falls back to the snapshot table; only a row
                // found as a snapshot gets its vm_guid set to the current container id.
                if (mImage == null)
                {
                    DiskImage diskImage = DbFacade.Instance.GetImageByImageId(ImageId);
                    if (diskImage != null)
                    {
                        mImage = diskImage;
                    }
                    else
                    {
                        diskImage = DbFacade.Instance.GetSnapshotById(ImageId);
                        if (diskImage != null)
                        {
                            diskImage.vm_guid = ImageContainerId;
                            mImage = diskImage;
                        }
                    }
                }
                return mImage;
            }
        }

        protected virtual Guid ImageId
        {
            get { return mImageId; }
        }

        protected virtual Guid ImageContainerId
        {
            get { return mImageContainerId; }
            set { mImageContainerId = value; }
        }

        protected DiskImage DiskImage
        {
            get
            {
                if (_diskImage == null)
                {
                    // Null when Image is null or is not a DiskImage; a null result is not cached,
                    // so the cast is retried on the next read.
                    _diskImage = Image as DiskImage;
                }
                return _diskImage;
            }
            set { _diskImage = value; }
        }

        protected string Drive
        {
            get { return mDrive; }
        }

        protected virtual Guid DestinationImageId
        {
            get
            {
                // When Parameters is an ImagesActionsParametersBase, the id lives in the
                // parameters object, so a value set during execution is stored there; other
                // parameter types use the private field.
                if (ImagesActionsParametersBaseValue == null)
                {
                    return _destinationImageId;
                }
                return ImagesActionsParametersBaseValue.DestinationImageId;
            }
            set
            {
                if (ImagesActionsParametersBaseValue != null)
                {
                    ImagesActionsParametersBaseValue.DestinationImageId = value;
                    return;
                }
                _destinationImageId = value;
            }
        }

        protected virtual DiskImage DestinationDiskImage
        {
            get
            {
                // Same lookup order as Image. Once a row is found it is kept, so a later change of
                // DestinationImageId does not change the result.
                if (_destinationImage == null)
                {
                    DiskImage diskImage = DbFacade.Instance.GetImageByImageId(DestinationImageId);
                    if (diskImage != null)
                    {
                        _destinationImage = diskImage;
                    }
                    else
                    {
                        diskImage = DbFacade.Instance.GetSnapshotById(DestinationImageId);
                        if (diskImage != null)
                        {
                            _destinationImage = diskImage;
                        }
                    }
                }
                return _destinationImage;
            }
        }

        protected Guid ImageGroupId
        {
            get
            {
                // A DiskImage with no group id yields Empty, and that case is read again on every
                // access.
                if (_imageGroupId == Guid.Empty)
                {
                    _imageGroupId = DiskImage.image_group_id.HasValue ? DiskImage.image_group_id.Value : Guid.Empty;
                }
                return _imageGroupId;
            }
            set { _imageGroupId = value; }
        }

        #region Methods

        protected override void ExecuteCommand()
        {
            // The container is resolved before the storage check; subclasses call this first and
            // then do their own work.
            InitImageContainer();
            CheckImageValidity();
        }

        protected virtual void InitImageContainer()
        {
            // Fills the container only when neither a constructor nor a subclass has set it.
            if (mImageContainerId == Guid.Empty)
            {
                // a disk image of a VM names its VM in vm_guid (container_guid is set only for a template's imported images)
                mImageContainerId = Image.container_guid != Guid.Empty || DiskImage == null ? Image.container_guid : DiskImage.vm_guid;
            }
        }

        protected virtual void CheckImageValidity()
        {
            try
            {
                // Falls back to the snapshot row when Image is not a DiskImage.
                DiskImage diskImage = (Image as DiskImage);
                if (diskImage == null)
                {
                    diskImage = DbFacade.Instance.GetSnapshotById(Image.image_guid);
                }

                Guid spId = diskImage.storage_pool_id.HasValue ? diskImage.storage_pool_id.Value : Guid.Empty;
                // A non-empty StorageDomainId on the command wins over the domain stored on the
                // image; missing ids become Guid.Empty.
                Guid sdId = StorageDomainId.HasValue && StorageDomainId.Value != Guid.Empty
                            ? StorageDomainId.Value : (diskImage.storage_id.HasValue ? diskImage.storage_id.Value : Guid.Empty);
                Guid imageGroupID = diskImage.image_group_id.HasValue ? diskImage.image_group_id.Value : Guid.Empty;

                DiskImage irsServerImge =
                    (DiskImage)
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.GetImageInfo,
                        new GetImageInfoVDSCommandParameters(spId, sdId, imageGroupID, Image.image_guid)).ReturnValue;

                // A status other than OK is written back to the database before the command fails
                // with IRS_IMAGE_STATUS_ILLEGAL.
                if (irsServerImge.imageStatus != ImageStatus.OK && diskImage != null)
                {
                    diskImage.imageStatus = irsServerImge.imageStatus;
                    DbFacade.Instance.SaveDiskImage(diskImage);
                    throw new VdcBLLException(VdcBllErrors.IRS_IMAGE_STATUS_ILLEGAL);
                }
                else if (diskImage != null)
                {
                    // Only the in-memory row gets the storage modification time; this method does
                    // not save it.
                    diskImage.lastModified = irsServerImge.last_modified_date;
                }
            }
            catch (VdcBLLException)
            {
                // Errors already raised as VdcBLLException pass through unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception from the lookups or the storage call is wrapped as
                // IRSErrorException, keeping the original as the inner exception.
                throw new VdcBLLException(VdcBllErrors.IRSErrorException, ex);
            }
        }

        /// <summary>
        /// Allows a snapshot only when the container VM is Down and at most one of its images uses
        /// Image's drive mapping. Example: a drive mapping holding an active image and a second
        /// image counts 2, so the method logs preview status and returns false.
        /// </summary>
        protected bool CanCreateSnapshot()
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(ImageContainerId);
            if (vm.status != VMStatus.Down)
            {
                QLogger.Instance.Error("Cannot create snapshot. Vm is not Down");
                return false;
            }
            List<DiskImage> diskImages = DbFacade.Instance.GetImagesByVmGuid(ImageContainerId);
            int count = 0;
            foreach (DiskImage diskImage in diskImages)
            {
                if (diskImage.internal_drive_mapping == Image.internal_drive_mapping)
                {
                    count++;
                    if (count > 1)
                    {
                        QLogger.Instance.Error("Cannot create snapshot. Vm is in preview status");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first of the container's images that shares Image's drive mapping but has a
        /// different image id, or null when Image is null or none matches.
        /// </summary>
        protected DiskImage GetOtherImageMappedToSameDrive()
        {
            List<DiskImage> diskImages = DbFacade.Instance.GetImagesByVmGuid(ImageContainerId);
            if (Image != null)
            {
                foreach (DiskImage diskImage in diskImages)
                {
                    if ((diskImage.internal_drive_mapping == Image.internal_drive_mapping) &&
                        (diskImage.image_guid != Image.image_guid))
                    {
                        return diskImage;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies DiskImage and turns the copy into its child, with a new id, ParentId set to the
        /// source image, this command's container and group, and the current time. Requires
        /// parameters of type ImagesActionsParametersBase, because the snapshot id is read from
        /// them.
        /// </summary>
        protected virtual DiskImage CloneDiskImage(Guid newImageGuid)
        {
            DiskImage diskImageCloned = DiskImage.Clone() as DiskImage;
            diskImageCloned.image_guid = newImageGuid;
            diskImageCloned.description = CalculateImageDescription();
            diskImageCloned.ParentId = DiskImage.image_guid;
            diskImageCloned.vm_snapshot_id = ImagesActionsParametersBaseValue.VmSnapshotId;
            diskImageCloned.vm_guid = ImageContainerId;
            diskImageCloned.image_group_id = ImageGroupId;
            diskImageCloned.last_modified_date = Now;

            return diskImageCloned;
        }

        /// <summary>
        /// Copies the creation and modification dates from the storage answer into
        /// DestinationDiskImage in memory only, and the caller saves that row. The actual size is
        /// saved to the dynamic row, and only when one exists.
        /// </summary>
        protected void CompleteImageData(DiskImage fromIRS)
        {
            DestinationDiskImage.creation_date = fromIRS.creation_date;
            DestinationDiskImage.lastModified = DestinationDiskImage.last_modified_date = fromIRS.last_modified_date;

            DiskImageDynamic diskImageDynamic = DbFacade.Instance.GetDiskImageDynamicByImageId(DestinationDiskImage.image_guid);
            if (diskImageDynamic != null)
            {
                diskImageDynamic.actual_size = fromIRS.actual_size;
                DbFacade.Instance.SaveDiskImageDynamic(diskImageDynamic);
            }
        }

        /// <summary>
        /// Builds '_name_time' from the container VM, for example '_web01_' followed by
        /// DateTime.Now in the current culture; a missing VM gives the name Undefined.
        /// </summary>
        protected virtual string CalculateImageDescription()
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(ImageContainerId);
            string vmName = (vm == null) ? "Undefined" : vm.vm_name;
            return string.Format("_{0}_{1}", vmName, DateTime.Now);
        }

        protected static void CompleteAdvancedDiskData(DiskImage from, DiskImage to)
        {
            to.boot = from.boot;
            to.disk_interface = from.disk_interface;
            to.propagate_errors = from.propagate_errors;
            to.wipe_after_delete = from.wipe_after_delete;
        }

        protected void AddDiskImageToDb()
        {
            AddDiskImageToDb(DiskImage);
        }

        /// <summary>
        /// Writes three rows in order: the image, its VM mapping using the image's active flag, and
        /// a dynamic row with its actual size. A failure at any step is logged and rethrown as a DB
        /// error; rows written before the failure are not removed here.
        /// </summary>
        protected static void AddDiskImageToDb(DiskImage image)
        {
            try
            {
                DbFacade.Instance.AddDiskImage(image);
                DbFacade.Instance.AddImageVmMap(new image_vm_map(image.active, image.image_guid, image.vm_guid));
                DiskImageDynamic diskImageDynamic = new DiskImageDynamic();
                diskImageDynamic.image_id = image.image_guid;
                diskImageDynamic.actual_size = image.actual_size;
                DbFacade.Instance.AddDiskImageDynamic(diskImageDynamic);
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error("AddDiskImageToDB::Failed adding new created snapshot into the db", ex);
                throw new VdcBLLException(VdcBllErrors.DB, ex);
            }
        }

        protected void LockImage()
        {
            SetImageStatus(DiskImage, ImageStatus.LOCKED);
        }

        protected void UnLockImage()
        {
            SetImageStatus(DiskImage, ImageStatus.OK);
        }

        protected void MarkImageAsIllegal()
        {
            SetImageStatus(DiskImage, ImageStatus.ILLEGAL);
        }

        protected static void SetImageStatus(DiskImage diskImage, ImageStatus imageStatus)
        {
            if (diskImage != null)
            {
                diskImage.imageStatus = imageStatus;
                DbFacade.Instance.SaveDiskImage(diskImage);
            }
        }

        /// <summary>
        /// Refreshes the destination from storage, marks it OK and saves it, then unlocks the
        /// source. A null answer from storage skips the refresh, but the status is still set to OK.
        /// </summary>
        protected override void EndSuccessfully()
        {
            if (DestinationDiskImage != null)
            {
                Guid sp = DestinationDiskImage.storage_pool_id.HasValue
                              ? DestinationDiskImage.storage_pool_id.Value : Guid.Empty;
                Guid sd = DestinationDiskImage.storage_id.HasValue
                              ? DestinationDiskImage.storage_id.Value : Guid.Empty;
                Guid imageGroupID = DestinationDiskImage.image_group_id.HasValue
                                        ? DestinationDiskImage.image_group_id.Value : Guid.Empty;
                Guid imageID = DestinationDiskImage.image_guid;

                DiskImage fromIRS = (DiskImage)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageInfo,
                    new GetImageInfoVDSCommandParameters(sp, sd, imageGroupID, imageID)).ReturnValue;

                if (fromIRS != null)
                {
                    CompleteImageData(fromIRS);
                }

                DestinationDiskImage.imageStatus = ImageStatus.OK;
                DbFacade.Instance.SaveDiskImage(DestinationDiskImage);
            }

            if (DiskImage != null)
            {
                UnLockImage();
            }

            Succeeded = true;
        }

        /// <summary>
        /// Deletes the destination image row and unlocks the source, then reports the end step as
        /// succeeded.
        /// </summary>
        protected override void EndWithFailure()
        {
            UndoActionOnSourceAndDestination();
            Succeeded = true;
        }

        /// <summary>
        /// Works with whatever is known: the destination row is removed only if it can be found,
        /// and the source is unlocked only if it exists.
        /// </summary>
        protected void UndoActionOnSourceAndDestination()
        {
            if (DestinationDiskImage != null)
            {
                RemoveSnapshotFromDB(DestinationImageId);
            }

            if (DiskImage != null)
            {
                UnLockImage();
            }
        }

        /// <summary>
        /// Removes the database row first, then gives subclasses the hook for further cleanup of
        /// the same snapshot.
        /// </summary>
        protected void RemoveSnapshot(DiskImage snapshot)
        {
            RemoveSnapshotFromDB(snapshot.image_guid);
            AdditionalImageRemoveTreatment(snapshot);
        }

        protected virtual void AdditionalImageRemoveTreatment(DiskImage snapshot)
        {
            // DO NOTHING
        }

        protected virtual void RemoveSnapshotFromDB(Guid snapshotGUID)
        {
            DbFacade.Instance.RemoveDiskImage(snapshotGUID);
        }

        /// <summary>
        /// Appends all descendants of snapshot to children. Each level's direct children are added
        /// before the method recurses into them, so a child always follows its parent. Example: if
        /// S has A and B, and A has C, the result is A, B, C.
        /// </summary>
        internal static void GetImageChildren(Guid snapshot, ref List<Guid> children)
        {
            List<Guid> childs = new List<Guid>();
            foreach (DiskImage childSnapshot in DbFacade.Instance.GetSnapshotByParentId(snapshot))
            {
                childs.Add(childSnapshot.image_guid);
            }
            children.AddRange(childs);
            foreach (Guid child in childs)
            {
                GetImageChildren(child, ref children);
            }
        }

        /// <summary>
        /// Reversing A, B, C gives C, B, A, so each descendant is removed before its parent; the
        /// snapshot passed in is not removed.
        /// </summary>
        protected void RemoveChildren(Guid snapshot)
        {
            List<Guid> children = new List<Guid>();
            GetImageChildren(snapshot, ref children);
            // remove in reverse order, children first
            children.Reverse();
            foreach (Guid child in children)
            {
                RemoveSnapshot(DbFacade.Instance.GetSnapshotById(child));
            }
        }

        #endregion
    }
}
