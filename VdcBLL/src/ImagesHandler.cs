/*
 * Reads disk-image records for VMs and validates them before image and VM actions, combining
 * database lookups with storage-side queries sent as VDS commands. Snapshot chains are walked by
 * following each image's parent id until a stop id is reached. PerformImagesChecks is the main
 * entry: it runs a fixed sequence of optional checks. Each check runs only while every earlier one
 * has passed. Failures append message keys to a caller-supplied list. isImagesExists fetches the
 * storage-side copy of each image, and CheckImagesLegality compares those copies with the database
 * records in list order.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{


    internal static class ImagesHandler
    {
        internal static readonly Guid BlankImageTemplateId = new Guid("00000000-0000-0000-0000-000000000000");
        internal static readonly string DefaultDriveName = "1";

        /// <summary>
        /// Walks the parent chain from imageId using database records and stops before
        /// imageTemplateId or an empty id, so the template itself is never included. For a chain
        /// C→B→A→template, called with C, the result is [C, B, A], newest first. If imageId already
        /// equals the stop id, the result is empty.
        /// </summary>
        internal static List<DiskImage> getAllImageSnapshots(Guid imageId, Guid imageTemplateId)
        {
            List<DiskImage> result = new List<DiskImage>();
            Guid currId = imageId;
            while (currId != imageTemplateId && currId != Guid.Empty)
            {
                // The facade is fetched on every pass here; the IRS variant below fetches it once
                // before the loop.
                DbFacade dbFacade = DbFacade.Instance;
                DiskImage disk = dbFacade.GetSnapshotById(currId);

                result.Add(disk);
                currId = disk.ParentId;
            }

            return result;
        }

        /// <summary>
        /// Follows the same chain as getAllImageSnapshots. The database record supplies the pool,
        /// domain and group ids for each GetImageInfo call. The storage-side image is the one
        /// returned, and its ParentId, not the database record's, picks the next step.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<DiskImage> getAllImageSnapshotsFromIrs(Guid imageId, Guid imageTemplateId)
        {
            List<DiskImage> result = new List<DiskImage>();
            Guid currId = imageId;
            DbFacade dbFacade = DbFacade.Instance;
            while (currId != imageTemplateId && currId != Guid.Empty)
            {
                DiskImage dib = dbFacade.GetSnapshotById(currId);
                // A missing pool, domain or group id is sent as Guid.Empty rather than being left
                // out of the command parameters.
                Guid storagePoolId = dib.storage_pool_id.HasValue ? dib.storage_pool_id.Value : Guid.Empty;
                Guid storageDomainId = dib.storage_id.HasValue ? dib.storage_id.Value : Guid.Empty;
                Guid groupId = dib.image_group_id.HasValue ? dib.image_group_id.Value : Guid.Empty;
                DiskImage disk = (DiskImage)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageInfo,
                                            new GetImageInfoVDSCommandParameters(storagePoolId, storageDomainId, groupId, currId)).ReturnValue;

                result.Add(disk);
                currId = disk.ParentId;
            }

            return result;
        }

        /// <summary>
        /// Returns how many of the VM's images are mapped to the drive, and splits them into the
        /// active and inactive one. With several images on one side, the last one listed wins. A
        /// null or empty drive means DefaultDriveName. Both out values stay null when nothing
        /// matches.
        /// </summary>
        internal static int getImagesMappedToDrive(Guid vmId, string drive, out DiskImage activeImage, out DiskImage inactiveImage)
        {
            string driveName = string.IsNullOrEmpty(drive) ? DefaultDriveName : drive;
            activeImage = null;
            inactiveImage = null;
            DbFacade dbFacade = DbFacade.Instance;
            List<DiskImage> images = dbFacade.GetImagesByVmGuid(vmId);
            int count = 0;
            foreach (DiskImage image in images)
            {
                // The cast to DiskImageBase makes this read the base-class mapping.
                if (((DiskImageBase)image).internal_drive_mapping == driveName)
                {
                    if (image.active == true)
                    {
                        // active image
                        activeImage = image;
                    }
                    else
                    {
                        // inactive image
                        inactiveImage = image;
                    }

                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Keeps only the file name of the given path and prefixes it with the pool's ISO
        /// repository path, which comes from the IsoPrefix VDS command. For example,
        /// "C:\isos\a.iso" becomes "&lt;prefix&gt;/a.iso". Null or empty input is returned
        /// unchanged, and no VDS call is made.
        /// </summary>
        internal static string cdPathWindowsToLinux(string windowsPath, Guid storagePoolId)
        {
            if (string.IsNullOrEmpty(windowsPath))
            {
                return windowsPath;
            }

            string isoName = System.IO.Path.GetFileName(windowsPath);
            Backend bllSession = Backend.Instance;
            string isoDomainRepoPath = (string)bllSession.ResourceManager.RunVdsCommand(VDSCommandType.IsoPrefix,
                                                                        new IrsBaseVDSCommandParameters(storagePoolId)).ReturnValue;
            return string.Format("{0}/{1}", isoDomainRepoPath, isoName);
        }

        /// <summary>
        /// Overload for callers that only need the yes/no answer and discard the fetched images.
        /// </summary>
        internal static bool isImagesExists(IEnumerable<DiskImage> images, Guid storagePoolId, Guid storageDomainId)
        {
            List<DiskImage> irsImages;
            return isImagesExists(images, storagePoolId, storageDomainId, out irsImages);
        }

        /// <summary>
        /// Asks storage for every image in turn. It returns false at the first image whose lookup
        /// throws or returns null, and true only when all of them were found. irsImages keeps the
        /// storage-side results in input order, so on failure it holds only the images found before
        /// that point.
        /// </summary>
        internal static bool isImagesExists(IEnumerable<DiskImage> images, Guid storagePoolId, Guid domainId, out List<DiskImage> irsImages)
        {
            irsImages = new List<DiskImage>();

            foreach (DiskImage image in images)
            {
                DiskImage disk;
                try
                {
                    // A non-empty domainId overrides every image's own domain. Otherwise each
                    // image's storage_id is used, or Guid.Empty if it has none.
                    Guid sdId = domainId != Guid.Empty ? domainId : image.storage_id.HasValue ? image.storage_id.Value : Guid.Empty;
                    Guid groupId = image.image_group_id.HasValue ? image.image_group_id.Value : Guid.Empty;
                    disk = (DiskImage)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageInfo,
                                            new GetImageInfoVDSCommandParameters(storagePoolId, sdId, groupId, image.image_guid)).ReturnValue;
                }
                catch
                {
                    return false;
                }

                if (disk == null)
                {
                    return false;
                }

                irsImages.Add(disk);
            }

            return true;
        }

        /// <summary>
        /// Fails when two or more images share a drive mapping. It adds one message for each repeat
        /// after the first. For example, mappings "1", "1", "1" produce two messages and false. A
        /// null messages list is allowed.
        /// </summary>
        private static bool CheckVmIsNotInPreview(List<string> messages, List<DiskImage> images)
        {
            bool returnValue = true;
            List<String> drives = new List<String>();

            foreach (DiskImage image in images)
            {
                if (drives.Contains(((DiskImageBase)image).internal_drive_mapping))
                {
                    if (messages != null)
                    {
                        messages.Add(VdcBllMessages.VM_CANT_PREVIEW_SNAPSHOT.ToString());
                    }

                    returnValue = false;
                }
                else
                {
                    drives.Add(((DiskImageBase)image).internal_drive_mapping);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Stops at the first unsupported disk and adds a single message. Preallocated COW is
        /// rejected on any storage type. Sparse RAW is rejected only when the target domain is FCP
        /// or ISCSI.
        /// </summary>
        internal static bool CheckImagesConfiguration(Guid storageDomainId, List<DiskImageBase> disksConfigList, List<string> messages)
        {
            bool returnValue = true;
            storage_domain_static storageDomain = DbFacade.Instance.GetStorageDomainStaticById(storageDomainId);

            foreach (DiskImageBase disk in disksConfigList)
            {
                //no preallocated COW (both on NFS and on LUN's)
                //no sparse RAW on LUN's
                if ((disk.volume_type == VolumeType.Preallocated && disk.volume_format == VolumeFormat.COW) ||
                    ((storageDomain.storage_type == StorageType.FCP || storageDomain.storage_type == StorageType.ISCSI) &&
                     ((disk.volume_type == VolumeType.Sparse && disk.volume_format == VolumeFormat.RAW))))
                {
                    returnValue = false;
                    messages.Add(VdcBllMessages.CANNOT_PERFORM_ACTION_UNSUPPORTED_DISK_CONFIGURATION.ToString());
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Overload that discards the image list and always runs the SPM validity check.
        /// </summary>
        internal static bool PerformImagesChecks(Guid vmGuid, List<string> messages, Guid storagePoolId, Guid storageDomainId, bool diskSpaceCheck, bool checkImagesLocked, bool checkImagesIllegal, bool checkImagesExist, bool checkVmInPreview, bool checkVmIsDown, bool checkStorageDomain)
        {
            List<DiskImage> images;
            return PerformImagesChecks(vmGuid, messages, storagePoolId, storageDomainId, diskSpaceCheck, out images, checkImagesLocked, checkImagesIllegal, checkImagesExist, checkVmInPreview, checkVmIsDown, checkStorageDomain, true);
        }

        /// <summary>
        /// Same as the full overload, but the loaded image list is discarded.
        /// </summary>
        internal static bool PerformImagesChecks(Guid vmGuid, List<string> messages, Guid storagePoolId, Guid storageDomainId, bool diskSpaceCheck, bool checkImagesLocked, bool checkImagesIllegal, bool checkImagesExist, bool checkVmInPreview, bool checkVmIsDown, bool checkStorageDomain, bool checkIsValid)
        {
            List<DiskImage> images;
            return PerformImagesChecks(vmGuid, messages, storagePoolId, storageDomainId, diskSpaceCheck, out images, checkImagesLocked, checkImagesIllegal, checkImagesExist, checkVmInPreview, checkVmIsDown, checkStorageDomain, checkIsValid);
        }

        /// <summary>
        /// The checks run in this order: SPM validity, target domain active, VM not image-locked,
        /// VM down, images exist, images legal, not in preview, and enough disk space. The first
        /// failure stops all later checks. images is set only when the image-level checks are
        /// reached.
        /// </summary>
        internal static bool PerformImagesChecks(Guid vmGuid, List<string> messages, Guid storagePoolId, Guid storageDomainId, bool diskSpaceCheck, out List<DiskImage> images, bool checkImagesLocked, bool checkImagesIllegal, bool checkImagesExist, bool checkVmInPreview, bool checkVmIsDown, bool checkStorageDomain, bool checkIsValid)
        {
            images = null;
            bool status = true;

            // When checkIsValid is false, isSpmUp is false as well. The domain and VM-status
            // checks still run, but the image-level block below is skipped and images stays null.
            bool isSpmUp = checkIsValid && (bool)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsValid,
                                                                                     new IrsBaseVDSCommandParameters(storagePoolId)).ReturnValue;
            if (checkIsValid && !isSpmUp)
            {
                status = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.ERROR_CANNOT_PERFORM_ACTION_NO_SPM.ToString());
                }
            }
            else if (checkStorageDomain)
            {
                storage_domains storageDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(storageDomainId, storagePoolId);

                if (storageDomain == null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                    status = false;
                }
                else if (storageDomain.status == null || storageDomain.status != StorageDomainStatus.Active)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
                    status = false;
                }
            }

            // The VM's dynamic record is read even when an earlier check already failed; it is
            // needed only while status is still true.
            VmDynamic vm = DbFacade.Instance.GetVmDynamicById(vmGuid);
            // Only one of the locked, must-be-down or image branches runs, so a locked VM reports
            // just the locked message.
            if (status && checkImagesLocked == true && vm.status == VMStatus.ImageLocked)
            {
                status = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISKS_LOCKED.ToString());
                }
            }
            else if (status && checkVmIsDown == true && vm.status != VMStatus.Down)
            {
                status = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.VM_CANT_EXPORT_VM_MUST_BE_DOWN.ToString());
                }
            }
            else if (status)
            {
                if (isSpmUp)
                {
                    images = DbFacade.Instance.GetImagesByVmGuid(vmGuid);
                    if (images.Count > 0)
                    {
                        List<DiskImage> irsImages = null;

                        // With no explicit domain, the first image's domain is used for existence,
                        // legality and free-space checks of all images.
                        Guid storageId = storageDomainId != Guid.Empty ? storageDomainId : images[0].storage_id.Value;

                        if (checkImagesExist)
                        {
                            // irsImages stays null when checkImagesExist is false.
                            // The legality check then fetches it itself before indexing into it.
                            if (!isImagesExists(images, storagePoolId, storageId, out irsImages))
                            {
                                status = false;
                                if (messages != null)
                                {
                                    messages.Add(VdcBllMessages.VM_CANT_REMOVE_VM_ONE_OF_THE_IMAGES_ILLEGAL.ToString());
                                }
                            }
                        }

                        if (status)
                        {
                            if (checkImagesIllegal)
                            {
                                // Storage is queried here only if the existence check was skipped.
                                // If that query succeeds, the else branch receives the newly
                                // fetched irsImages.
                                if (irsImages == null && !isImagesExists(images, storagePoolId, storageId, out irsImages))
                                {
                                    status = false;
                                    if (messages != null)
                                    {
                                        messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_ILLEGAL.ToString());
                                    }
                                }
                                else
                                {
                                    status = CheckImagesLegality(messages, images, vm, irsImages);
                                }
                            }
                        }

                        if (status)
                        {
                            if (checkVmInPreview)
                            {
                                status = CheckVmIsNotInPreview(messages, images);
                            }
                        }

                        if (status)
                        {
                            if (diskSpaceCheck)
                            {
                                // A missing dynamic record for the domain lets the space check
                                // pass.
                                storage_domain_dynamic storageDomain = DbFacade.Instance.GetStorageDomainDynamicById(storageId);

                                // The domain's free percentage is compared with the critical-low
                                // percentage setting.
                                if (storageDomain != null && storageDomain.freeDiskPercent < Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow))
                                {
                                    status = false;
                                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_SPACE_LOW.ToString());
                                }
                            }
                        }
                    }
                    else if (checkImagesExist)
                    {
                        status = false;
                        messages.Add(VdcBllMessages.VM_CANT_REMOVE_VM_NO_DISK.ToString());
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// A VM whose status is ImageIllegal fails at once. Otherwise each non-null database image
        /// is paired with the next storage-side image by position. The first image whose storage
        /// status is not OK has that status copied onto its database record and saved, and then the
        /// loop stops, so at most one record is updated per call.
        /// </summary>
        private static bool CheckImagesLegality(List<string> messages, List<DiskImage> images, VmDynamic vm, List<DiskImage> irsImages)
        {
            bool returnValue = true;
            if (vm.status == VMStatus.ImageIllegal)
            {
                returnValue = false;
                if (messages != null)
                {
                    messages.Add((VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_ILLEGAL.ToString()));
                }
            }
            else
            {
                int i = 0;
                foreach (DiskImage image in images)
                {
                    if (image == null)
                        continue;
                    DiskImage di = irsImages[i++];
                    if (di.imageStatus != ImageStatus.OK)
                    {
                        image.imageStatus = di.imageStatus;
                        DbFacade.Instance.SaveDiskImage(image);
                        returnValue = false;
                        if (messages != null)
                        {
                            messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_ILLEGAL.ToString());
                        }
                        break;
                    }
                }
            }
            return returnValue;
        }
    }
}
