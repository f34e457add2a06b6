using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// VdsSelectionAlgorithm - prefers the VDS with the most uncommitted physical memory
    /// </summary>
    internal class MemoryVdsComparer : VdsComparer
    {
        #region Methods

        /// <summary>
        /// Compares 2 VDS in the runnability of the VM
        /// </summary>
        /// <param name="x">VDS that was best</param>
        /// <param name="y">a current VDS in the cycle</param>
        /// <returns>if the second is better than the first</returns>
        internal override bool IsBetter(VDS x, VDS y, VM vm)
        {
            // Free memory here means physical memory minus committed memory. A strictly larger
            // value is needed to replace the current best host.
            return (x.physical_mem_mb - x.mem_commited < y.physical_mem_mb - y.mem_commited);
        }

        internal override void BestVdsProcedure(VDS x)
        {
            // Do nothing
        }
        #endregion
    }
}
