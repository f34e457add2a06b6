using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// VdsSelectionAlgorithm - Evenly Distribute Virtual Desktop Load
    /// </summary>
    internal class EvenlyDistributeVDComparer : VdsComparer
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
            // If either count is unknown, the current best host is kept.
            if ((x.vms_cores_count == null || y.vms_cores_count == null))
                return false;

            // A lower ratio of machine cores to host cores is better. For example, 8/4 = 2.0 loses
            // to 6/4 = 1.5.
            return (double)x.vms_cores_count.Value / x.cpu_cores > (double)y.vms_cores_count.Value / y.cpu_cores;
        }

        private bool isVdsGoingToBeOverCommited(VDS vds, VM vm)
        {
            return (((vds.mem_commited + vm.vm_mem_size_mb + vds.guest_overhead) + vds.reserved_mem) > vds.physical_mem_mb);
        }

        internal override void BestVdsProcedure(VDS x)
        {
            // This counts the new machine on the chosen host, so the host's next comparison takes
            // it into account.
            x.vm_count++;
        }
        #endregion
    }
}
