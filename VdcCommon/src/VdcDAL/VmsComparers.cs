using System.Collections.Generic;
using VdcDAL;
using VdcUtils;

namespace VdcDAL
{
    /// <summary>
    /// Ascending by priority; a null VM throws.
    /// </summary>
    public class VmsComparer : IComparer<VM>
    {
        #region IComparer<VM> Members

        // Compares two Vms by priority
        public int Compare(VM x, VM y)
        {
            // Subtraction can overflow for extreme priorities and give the wrong sign.
            return x.priority - y.priority;
        }

        #endregion
    }

    /// <summary>
    /// Ascending by disk size including snapshots; a null VM throws.
    /// </summary>
    public class VmsComparerByDiskSize : IComparer<VM>
    {
        #region IComparer<VM> Members

        // Compares two Vms by their actual disk size including snapshots
        public int Compare(VM x, VM y)
        {
            // The sizes are compared directly, so large or fractional gaps keep the correct sign.
            return x.ActualDiskWithSnapshotsSize.CompareTo(y.ActualDiskWithSnapshotsSize);
        }

        #endregion
    }
}
