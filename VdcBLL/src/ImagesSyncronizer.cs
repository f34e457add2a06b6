using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Errors;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VDSCommands;
using VdcDAL;
using System.Timers;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Singleton that reconciles image ids held by the storage back end with disk images in the
    /// database. Images already ILLEGAL on either side are filtered out before comparing.
    /// </summary>
    public sealed class ImagesSyncronizer
    {
        /// <summary>
        /// Created eagerly on type initialization, so the refresh rate is read from config before
        /// Instance is first used.
        /// </summary>
        private static readonly ImagesSyncronizer _imagesSyncronizer = new ImagesSyncronizer();

        private static Timer _timer;
        private static int _imageRefreshRate;

        private ImagesSyncronizer()
        {
            _imageRefreshRate = Config.GetValue<int>(ConfigValues.ImagesRefreshRateInMilliseconds);
        }

        public static ImagesSyncronizer Instance
        {
            get { return _imagesSyncronizer; }
        }

        /// <summary>
        /// The timer is disabled while a pass runs so a slow pass cannot overlap the next tick; if
        /// Syncronize throws, the timer stays disabled.
        /// </summary>
        private void OnTimer(Object obj, ElapsedEventArgs arg)
        {
            _timer.Enabled = false;
            Syncronize();
            _timer.Enabled = true;
        }

        /// <summary>
        /// One full pass. Database images missing from the back end end up in
        /// ImagesToBeRemovedFromVdc; every database image that is present, or already ILLEGAL in
        /// the database, is taken off the back-end list, so only ids unknown to the database remain
        /// there.
        /// </summary>
        public void Syncronize()
        {
            List<Guid> irsImages = GetImagesFromIrs();
            List<Guid> ImagesToBeRemovedFromVdc = new List<Guid>();

            List<DiskImage> vdcImages = GetImagesFromVdc();
            foreach (DiskImage di in vdcImages)
            {
                // GetImagesFromVdc has already dropped ILLEGAL rows, so the status test here only
                // matters if that filter changes.
                if (!irsImages.Contains(di.image_guid) && di.imageStatus != ImageStatus.ILLEGAL)
                {
                    ImagesToBeRemovedFromVdc.Add(di.image_guid);
                }
                // no need to check it now
                else
                {
                    irsImages.Remove(di.image_guid);
                }
            }

            // get images from ovirt again since there might be an image that while syncs appears as not in vdc
            List<Guid> imagesToBeRemovedFromIrs = new List<Guid>();

            // Each remaining id is queried again, because its status may have changed to ILLEGAL
            // since the list was read.
            foreach (Guid imageId in irsImages)
            {
                // The call uses empty pool, domain and group ids and looks the image up by its
                // image id only.
                DiskImage irsImage = (DiskImage)Backend
                  .Instance
                  .ResourceManager
                  .RunVdsCommand(VDSCommandType.GetImageInfo, new GetImageInfoVDSCommandParameters(Guid.Empty, Guid.Empty, Guid.Empty, imageId))
                  .ReturnValue;

                if (irsImage.imageStatus != ImageStatus.ILLEGAL)
                {
                    imagesToBeRemovedFromIrs.Add(imageId);
                }
            }

            // proceed images that need to be deleted in the vdc
            ProceedImagesNotFoundInVdc(imagesToBeRemovedFromIrs);

            // ProceedImagesNotFoundInIrs must be the last to handle the remaining images
            // (Unlike in previous syncronization there is no point looking for these images in the VDC's
            // DB as in the previous syncronization it has been verified that the images are unregistered
            // in the DB.
            ProceedImagesNotFoundInIrs(ImagesToBeRemovedFromVdc);
        }

        /// <summary>
        /// Returns a collection with all images ids from the irs
        /// </summary>
        /// <returns></returns>
        private static List<Guid> GetImagesFromIrs()
        {
            // Makes one GetImageInfo call per listed image, so the cost grows with the number of
            // images on the back end.
            List<Guid> imageIds = new List<Guid>(
                (Guid[])Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ListImageIds, new ListImageIdsVDSCommandParameters())
                .ReturnValue);
            // Illegal ids are collected first and removed in a second loop, because removing from
            // imageIds while enumerating it would throw.
            List<Guid> imagesToBeRemoved = new List<Guid>();

            // check if any of the recieved images is actually illegal
            // if true remove it from the collection
            foreach (Guid imageId in imageIds)
            {
                DiskImage disk = (DiskImage)Backend
                  .Instance
                  .ResourceManager
                  .RunVdsCommand(VDSCommandType.GetImageInfo, new GetImageInfoVDSCommandParameters(Guid.Empty, Guid.Empty, Guid.Empty, imageId))
                  .ReturnValue;
                if (disk.imageStatus == ImageStatus.ILLEGAL)
                {
                    imagesToBeRemoved.Add(imageId);
                }
            }

            // remove the illegal images
            foreach (Guid removeImageId in imagesToBeRemoved)
            {
                imageIds.Remove(removeImageId);
            }

            return imageIds;
        }

        /// <summary>
        /// Returns a collection with all images ids from vdc
        /// </summary>
        /// <returns></returns>
        private static List<DiskImage> GetImagesFromVdc()
        {
            // Same two-pass removal as GetImagesFromIrs. Only non-ILLEGAL database images are
            // returned.
            List<DiskImage> vdcImages = DbFacade.Instance.GetAllFromImages();
            List<DiskImage> vdcRegisteredImages = new List<DiskImage>();

            // check if any of the recieved images is illegal at the vdc db
            // if true remove it from the collection
            foreach (DiskImage vdcImage in vdcImages)
            {
                if (vdcImage.imageStatus == ImageStatus.ILLEGAL)
                {
                    vdcRegisteredImages.Add(vdcImage);
                }
            }

            // remove the illegal images
            foreach (DiskImage vdcImage in vdcRegisteredImages)
            {
                vdcImages.Remove(vdcImage);
            }

            return vdcImages;
        }

        /// <summary>
        /// Handles a base (parentless) image. If the image belongs to a template, the template name
        /// and id go on the audit entry; otherwise the template is reported missing. The template
        /// lookup result is used without a null check.
        /// </summary>
        private static AuditLogType DesktopNotExistInVdcTreatment(Guid imageId, AuditLogableBase logable)
        {
            AuditLogType type;
            // check if the desktop exists in vdc
            DiskImageTemplate image = DbFacade.Instance.GetDiskImageTemplateById(imageId);

            // if it does, indicate template does not exist in ovirt
            if (image != null)
            {
                // before marking template as deleted, record its name and add it to log
                VmTemplate vmt = DbFacade.Instance.getVmTemplateByVmtGuid(image.vmt_guid);
                logable.CustomValues.Add("TemplateName", vmt.name);
                logable.VmTemplateId = vmt.vmt_guid;
                type = AuditLogType.IRS_DESKTOP_IMAGES_NOT_FOUND;
            }
            // if it doesn't complain that it wasn't found neither in vdc nor ovirt
            else
            {
                type = AuditLogType.IRS_DESKTOP_IMAGES_NOT_FOUND_TEMPLATE_MISSING;
            }
            return type;
        }

        /// <summary>
        /// Handles a snapshot image. If the image is mapped to a VM, that VM's id goes on the audit
        /// entry; otherwise the VM is reported missing.
        /// </summary>
        private static AuditLogType SnapshotNotExistInVdcTreatment(Guid imageId, AuditLogableBase logable)
        {
            AuditLogType type;
            // check if the image exists in vdc at an active vm
            // in case it doesn't the active vm is shutdown because the snapshot is illegal
            image_vm_map imageVmMap = DbFacade.Instance.GetImageVmMapByImageId(imageId);
            // if it does, indicate vm that the image is illegal
            if (imageVmMap != null)
            {
                // change the status of the vm to indicate not_working image due to missing snapshot
                VM vm = DbFacade.Instance.GetvmsBy_vm_guid(imageVmMap.vm_id);
                logable.VmId = vm.vm_guid;
                type = AuditLogType.IRS_SNAPSHOT_IMAGE_NOT_FOUND;
            }
            // if it doesn't, just send a warning indicating the event
            else
            {
                type = AuditLogType.IRS_SNAPSHOT_IMAGE_NOT_FOUND_VM_MISSING;
            }

            return type;
        }

        /// <summary>
        /// we went to fired unlogged ovirt to delete the image but we couldn't it didn't exist there
        /// </summary>
        /// <param name="images"></param>
        private static void ProceedImagesNotFoundInVdc(List<Guid> images)
        {
            // Only the keys of this dictionary are used. It holds ids already covered, so one
            // snapshot chain produces one audit entry even when several of its ids are in the
            // list.
            Dictionary<Guid, int> handledImages = new Dictionary<Guid, int>();
            foreach (Guid imageId in images)
            {
                if (!handledImages.ContainsKey(imageId))
                {
                    // Every snapshot in the chain is marked illegal on the back end until the
                    // first one that also has a database row. The loop stops at that row, so later
                    // snapshots are neither marked nor added to handledImages.
                    IEnumerable<DiskImage> allSnapshots = ImagesHandler.getAllImageSnapshotsFromIrs(imageId, Guid.Empty);
                    bool foundImage = false;

                    // used to record the description of the snapshots
                    AuditLogableBase logable = new AuditLogableBase();
                    // Starts as 0. If no database row is found, it is replaced by
                    // IRS_IMAGES_NOT_FOUND_IGNORING before logging.
                    AuditLogType type = 0;

                    // mark the images as illegal and add event to log
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetImageLegality, new SetImageLegalityVDSCommandParameters(Guid.Empty, Guid.Empty, Guid.Empty, imageId, false));
                    foreach (DiskImage disk in allSnapshots)
                    {
                        // Descriptions are joined with commas, so the entry lists every snapshot
                        // visited up to the match.
                        logable.AppendCustomValue("SnapshotDescription", disk.description, ",");

                        if (!handledImages.ContainsKey(disk.image_guid))
                        {
                            handledImages.Add(disk.image_guid, 0);
                        }

                        // Missing location ids are passed as Guid.Empty rather than null.
                        Guid spId = disk.storage_pool_id.HasValue ? disk.storage_pool_id.Value : Guid.Empty;
                        Guid domainId = disk.storage_id.HasValue ? disk.storage_id.Value : Guid.Empty;
                        Guid groupId = disk.image_group_id.HasValue ? disk.image_group_id.Value : Guid.Empty;
                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetImageLegality, new SetImageLegalityVDSCommandParameters(spId, domainId, groupId, disk.image_guid, false));

                        DiskImage image = DbFacade.Instance.GetSnapshotById(disk.image_guid);
                        if (image != null)
                        {
                            image.imageStatus = ImageStatus.ILLEGAL;
                            DbFacade.Instance.SaveDiskImage(image);

                            // A ParentId of Guid.Empty marks the base image of a chain, which is
                            // reported per template. Any other image is reported per VM.
                            if (disk.ParentId == Guid.Empty)
                            {
                                type = DesktopNotExistInVdcTreatment(disk.image_guid, logable);
                            }
                            else
                            {
                                type = SnapshotNotExistInVdcTreatment(disk.image_guid, logable);
                            }

                            foundImage = true;
                            break;
                        }

                    }

                    // not found in either irs or vdc
                    if (!foundImage)
                    {
                        type = AuditLogType.IRS_IMAGES_NOT_FOUND_IGNORING;
                    }

                    AuditLogDirector.log(logable, type);

                    // Marks the requested id itself as handled in case it was not among the
                    // returned snapshots.
                    if (!handledImages.ContainsKey(imageId))
                    {
                        handledImages.Add(imageId, 0);
                    }

                }
            }
        }
        /// <summary>
        /// we wanted to fired unlogged vdc to delete the image but we couldn't it didn't exist in ovirt
        /// </summary>
        /// <param name="images"></param>
        private static void ProceedImagesNotFoundInIrs(List<Guid> images)
        {
            // VM-mapped images are handled first. ProceedVmsNotFoundInIrs removes chain members
            // from images, which shortens the template pass below.
            List<image_vm_map> vmsImages = new List<image_vm_map>();
            foreach (Guid imageId in images)
            {
                image_vm_map imageVmMap = DbFacade.Instance.GetImageVmMapByImageId(imageId);
                if (imageVmMap != null)
                {
                    vmsImages.Add(imageVmMap);
                }
            }

            // Handle vms that have ids or their snapshots ids in the "images" list
            if (vmsImages.Count > 0)
            {
                ProceedVmsNotFoundInIrs(vmsImages, images);
            }

            List<DiskImageTemplate> diskTemps = new List<DiskImageTemplate>();
            foreach (Guid imageId in images)
            {
                // Looks the image up as a template disk; images that are neither VM-mapped nor
                // template disks are not handled here.
                DiskImageTemplate diskTemp = DbFacade.Instance.GetDiskImageTemplateById(imageId);
                if (diskTemp != null)
                {
                    diskTemps.Add(diskTemp);
                }
            }

            // Handle desktops that have ids in the "images" list
            if (diskTemps.Count > 0)
            {
                foreach (DiskImageTemplate diskTemp in diskTemps)
                {
                    // change the status of the image
                    DiskImage image = DbFacade.Instance.GetSnapshotById(diskTemp.it_guid);
                    image.imageStatus = ImageStatus.ILLEGAL;
                    DbFacade.Instance.SaveDiskImage(image);

                    // generate audit log message
                    AuditLogType type = AuditLogType.IRS_SNAPSHOT_IMAGE_NOT_FOUND_TEMPLATE_MISSING;
                    AuditLogableBase logable = new AuditLogableBase();
                    logable.VmTemplateId = diskTemp.vmt_guid;
                    AuditLogDirector.log(logable, type);
                }
            }
        }

        /// <summary>
        /// Change all of the vm images to be illegal. If that fails, change the status to indicate an error and add an event to the audit log
        /// </summary>
        /// <param name="vmImages"></param>
        /// <param name="images"></param>
        private static void ProceedVmsNotFoundInIrs(IEnumerable<image_vm_map> vmImages, ICollection<Guid> images)
        {
            // foundImage, logable and type are kept per VM: each chain is walked and gets its own
            // audit entry with its VM's id, type and snapshot descriptions.
            foreach (image_vm_map imageVmMap in vmImages)
            {
                bool foundImage = false;
                AuditLogableBase logable = new AuditLogableBase();
                AuditLogType type = 0;

                // Change the main image to illegal (this is always for sure that this is the top image)
                DiskImage tempImage = DbFacade.Instance.GetImageByImageId(imageVmMap.image_id);
                tempImage.imageStatus = ImageStatus.ILLEGAL;
                DbFacade.Instance.SaveDiskImage(tempImage);

                // Update the vm status to indicate an image problem
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVmStatus, new SetVmStatusVDSCommandParameters(imageVmMap.vm_id, VMStatus.ImageIllegal));
                logable.VmId = imageVmMap.vm_id;

                // Next change all of the snapshots to illegal (assumes the bogus image id is the first snapshot (image) in the chain)
                while (tempImage.ParentId != Guid.Empty && !foundImage)
                {
                    logable.AppendCustomValue("SnapshotDescription", tempImage.description, ",");
                    DiskImage parentImage = null;
                    // Check if the image is found in IRS
                    try
                    {
                        Guid spId = tempImage.storage_pool_id.HasValue ? tempImage.storage_pool_id.Value : Guid.Empty;
                        Guid domainId = tempImage.storage_id.HasValue ? tempImage.storage_id.Value : Guid.Empty;
                        Guid groupId = tempImage.image_group_id.HasValue ? tempImage.image_group_id.Value : Guid.Empty;
                        // A VdcBLLException leaves parentImage null, which is treated as "parent
                        // is also missing" and the walk continues.
                        parentImage = (DiskImage)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageInfo,
                                                                                        new GetImageInfoVDSCommandParameters(spId, domainId, groupId, tempImage.ParentId)).ReturnValue;
                    }
                    catch (VdcBLLException)
                    {
                        // This exception means that the image is not found in IRS. Nothing to do here.
                    }

                    tempImage.imageStatus = ImageStatus.ILLEGAL;
                    DbFacade.Instance.SaveDiskImage(tempImage);

                    // If there is an IRS exception, it means that parentImage is still not found, so we have already found a first image not found
                    if (parentImage != null)
                    {
                        foundImage = true;
                    }

                    // The parent's database row is assumed to exist. Removing its id from images
                    // keeps the template pass from handling it again.
                    tempImage = DbFacade.Instance.GetSnapshotById(tempImage.ParentId);
                    images.Remove(tempImage.image_guid);
                }

                // test for first missing image (the bogus id - there for desktop, not there for existing vms)
                if (foundImage)
                {
                    // If the walk ended at the base image, the whole desktop chain is affected;
                    // otherwise only the snapshots above the found image are.
                    if (tempImage.ParentId == Guid.Empty)
                    {
                        type = AuditLogType.IRS_IMAGE_STATUS_ILLEGAL_DESKTOP;
                    }
                    else
                    {
                        type = AuditLogType.IRS_IMAGE_STATUS_ILLEGAL_SNAPSHOTS;
                    }
                }
                else
                {
                    // Reached when the walk reached the base without finding any parent on the
                    // back end, or when the top image has no parent.
                    type = AuditLogType.IRS_IMAGE_STATUS_ILLEGAL_SNAPSHOTS_ILLEGAL;
                }

                // one event per vm in the audit log
                AuditLogDirector.log(logable, type);
            }
        }
    }
}
