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
            // The difference is cast to int, so gaps past the int range wrap and can flip the
            // sign, e.g. 3,000,000,000 vs 0 gives a negative result.
            return (int) (x.ActualDiskWithSnapshotsSize - y.ActualDiskWithSnapshotsSize);
        }

        #endregion
    }
}
