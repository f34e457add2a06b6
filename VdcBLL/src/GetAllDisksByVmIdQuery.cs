/*
 * Returns a VM's active disk images, each with its snapshot chain attached. Images with active
 * false are dropped first. Then each remaining image gets the result of
 * ImagesHandler.getAllImageSnapshots for its image_guid and it_guid, and the list becomes the
 * query result.
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;
using System.Linq;

namespace VdcBLL
{
    class GetAllDisksByVmIdQuery: QueriesCommandBase
    {
        internal GetAllDisksByVmIdQuery(GetAllDisksByVmIdParameters parameters): base(parameters)
        {
        }
        private GetAllDisksByVmIdParameters GetParameters
        {
            get { return Parameters as GetAllDisksByVmIdParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            List<DiskImage> images = DbFacade.Instance.GetImagesByVmGuid(GetParameters.VmId)
                .Where(image => image.active == true)
                .ToList();

            foreach (DiskImage im in images)
            {
                // AddRange appends, so the loaded chain is added after anything Snapshots already
                // holds.
                im.Snapshots.AddRange(ImagesHandler.getAllImageSnapshots(im.image_guid, im.it_guid));
            }
            QueryReturnValue.ReturnValue = images;
        }
    }
}
