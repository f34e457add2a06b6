/*
 * Declares Guid-keyed image operations: create returns a new image's Guid, and the other members
 * list, inspect, copy, snapshot, merge, describe or destroy images by Guid.
 */
using System;

namespace VdcDAL.IrsBroker
{
    public interface IIrsBroker
    {
        Guid create(string imageName, long imageSizeInBytes, int imageType);

        Guid[] listImageIds();

        void destroy(Guid imageId);

        DiskImage getImageInfo(Guid imageId);

        Guid copyImage(Guid srcImageId);

        Guid createSnapshot(Guid srcImageId);

        Guid getParent(Guid imageId);

        void mergeSnapshots(Guid imageId1, Guid imageId2);

        void setImageDescr(Guid imageId, string descr);
    }
}
