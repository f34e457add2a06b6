using System;
using System.Collections.Generic;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Orders a VM's or template's disks by their drive name (internal_drive_mapping) for the
    /// queries that list them (VMQueries, VmtemplatesQueries). Written for the build: no file
    /// declared it.
    /// </summary>
    internal class ImagesComparerByName : IComparer<DiskImage>
    {
        public int Compare(DiskImage x, DiskImage y)
        {
            return string.Compare(x.internal_drive_mapping, y.internal_drive_mapping, StringComparison.Ordinal);
        }
    }
}
