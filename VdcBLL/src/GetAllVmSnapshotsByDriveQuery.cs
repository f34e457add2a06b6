/*
 * Returns the snapshot chain for one drive of a VM. ImagesHandler.getImagesMappedToDrive reports
 * how many images map to the drive and returns them as snapshot and image. A count outside 1 to 2,
 * a missing snapshot, or a count of 2 without an image is logged and answered with an empty list.
 * Otherwise the chain is read starting from the image when present, else from the snapshot, using
 * the snapshot's it_guid.
 */
#region Using Directives

using System;
using VdcUtils;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;

#endregion Using Directives

namespace VdcBLL
{
    class GetAllVmSnapshotsByDriveQuery : QueriesCommandBase
    {
        protected override void ExecuteQueryCommand()
        {
            // Stays Guid.Empty in the result whenever image is null.
            Guid tryingImage = Guid.Empty;

            Guid vmId = ((GetAllVmSnapshotsByDriveParameters)Parameters).Id;
            string drive = ((GetAllVmSnapshotsByDriveParameters)Parameters).Drive;

            DiskImage image;
            DiskImage snapshot;
            int imagesCount = ImagesHandler.getImagesMappedToDrive(vmId, drive, out snapshot, out image);

            //There is a problem with the image/snapshot of the drive
            if (imagesCount == 0 || imagesCount > 2 || snapshot == null ||
                (imagesCount == 2 && image == null)
                )
            {
                QLogger.Instance.WarnFormat("Vm {0} images data incorrect", vmId);
                QueryReturnValue.ReturnValue = new List<DiskImage>();
                return;
            }

            if (image != null) //there's a snapshot, not an active image
            {
                // With both present, TryingImage reports the snapshot's parent id.
                tryingImage = snapshot.ParentId;
            }

            Guid imageToKeep = image == null ? snapshot.image_guid : image.image_guid;
            QueryReturnValue.ReturnValue = ImagesHandler.getAllImageSnapshots(imageToKeep, snapshot.it_guid);
            ((GetAllVmSnapshotsByDriveQueryReturnValue)QueryReturnValue).TryingImage = tryingImage;
        }

        internal GetAllVmSnapshotsByDriveQuery(GetAllVmSnapshotsByDriveParameters parameters)
            : base(parameters)
        {
        }

    }
}
