#region

using System.Collections.Generic;
using VdcDAL;

#endregion

namespace VdcDAL
{
    public class VmTemplateComparerByDiskSize : IComparer<VmTemplate>
    {
        #region IComparer<VmTemplate> Members

        /// <summary>
        /// Orders templates ascending by ActualDiskSize. Comparing the two sizes directly
        /// decides the order.
        /// </summary>
        public int Compare(VmTemplate x, VmTemplate y)
        {
            return x.ActualDiskSize < y.ActualDiskSize ? -1 : (x.ActualDiskSize > y.ActualDiskSize ? 1 : 0);
        }

        #endregion
    }
}
