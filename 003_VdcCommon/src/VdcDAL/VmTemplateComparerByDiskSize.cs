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
        /// Orders templates ascending by ActualDiskSize. The sign of the difference, cast to int,
        /// decides the order.
        /// </summary>
        public int Compare(VmTemplate x, VmTemplate y)
        {
            return (int) (x.ActualDiskSize - y.ActualDiskSize);
        }

        #endregion
    }
}
