/*
 * Copies disk image chains read through GetImageInfo into the database when they are not yet
 * recorded there. For each image-to-VM mapping, GetAllSnapshots walks parent links from the mapped
 * image. Each image that GetSnapshotById doesn't find is stamped with the mapped image's drive
 * mapping and it_guid, then added. A failure on one image is logged and the walk moves on to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Interfaces;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcUtils;
using System.Transactions;
using VdcDAL.DbBroker;

namespace VdsBroker
{
    public static class IrsSnapshotsToVdcMigrator
    {
        public static void Migrate()
        {
            // Every mapping row is processed, so a VM with several images is walked once per
            // image.
            List<image_vm_map> vmImages = DbFacade.Instance.GetAllFromImageVmMap();

            foreach (image_vm_map direct_image in vmImages)
            {
                DiskImage direct = DbFacade.Instance.GetImageByImageId(direct_image.image_id);
                VM vm = DbFacade.Instance.GetvmsBy_vm_guid(direct_image.vm_id);

                // The chain starts with the mapped image itself, so that image can be added too if
                // it is missing.
                foreach (DiskImage diskImage in GetAllSnapshots(direct_image.image_id))
                {
                    try
                    {
                        if (DbFacade.Instance.GetSnapshotById(diskImage.image_guid) == null)
                        {
                            UpdateIrsImageDataFromVdcChild(diskImage, direct);

                            DbFacade.Instance.AddDiskImage(diskImage);
                            QLogger.Instance.InfoFormat("Added snapshot {0} id {1} for vm {2} from IRS to VDC", diskImage.description, diskImage.image_guid, vm.vm_name);
                        }
                    }
                    catch (Exception e)
                    {
                        QLogger.Instance.ErrorFormat("exeption: {0}", e);
                   }
                }
            }
        }

        /// <summary>
        /// Lazily follows parent links from the given image until a parent of Guid.Empty is
        /// reached or an image cannot be read. Each step issues a separate GetImageInfo call. A parent cycle would never end.
        /// </summary>
        private static IEnumerable<DiskImage> GetAllSnapshots(Guid imageId)
        {
            Guid curImage = imageId;
            while (curImage != Guid.Empty)
            {
                DiskImage curDiskImage = null;
                try
                {
                    // Only the image id is supplied; the other three ids are Guid.Empty.
                    GetImageInfoVDSCommand cmd = new GetImageInfoVDSCommand(new GetImageInfoVDSCommandParameters(Guid.Empty, Guid.Empty, Guid.Empty, curImage));
                    curDiskImage = (DiskImage)cmd.ExecuteWithReturnValue();
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat("exeption: {0}", e);
                }
                // A null result, including after a logged exception, ends the sequence early.
                if (curDiskImage == null)
                {
                    yield break;
                }
                yield return curDiskImage;
                curImage = curDiskImage.ParentId;
            }
        }

        private static void UpdateIrsImageDataFromVdcChild(DiskImage fromIrs, DiskImage child)
        {
            fromIrs.internal_drive_mapping = child.internal_drive_mapping;
            // Both timestamps are set to the time of migration, not copied from the child image.
            fromIrs.creation_date = DateTime.Now;
            fromIrs.lastModified = DateTime.Now;
            fromIrs.it_guid = child.it_guid;
        }
    }
}
