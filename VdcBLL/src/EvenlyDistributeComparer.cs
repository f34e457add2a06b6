using System;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Ranks hosts by projected CPU load. It adds the load this VM would bring to each host's
    /// current usage before the two are compared.
    /// </summary>
    internal class EvenlyDistributeComparer : VdsComparer
    {
        internal override bool IsBetter(VDS x, VDS y, VM vm)
        {
            // A host with no known core count cannot be ranked, so it never counts as better than
            // the other host.
            if ((!x.cpu_cores.HasValue) ||
                (!y.cpu_cores.HasValue))
            {
                return false;
            }
            
            // Projected load, in vCPUs per core, is the reported usage divided by the percentage a
            // vCPU consumes, plus the pending vCPUs, this VM's CPUs and the vCPUs the SPM role
            // consumes, all over the cores. Example: 60 / 10 + (2 + 2 + 0) / 4 = 7.
            double? xUsage = x.usage_cpu_percent / (double)Config.GetValue<Int32>(ConfigValues.VcpuConsumptionPercentage);
            xUsage += ((double)(x.pending_vcpus_count + vm.num_of_cpus + (x.spm_status != VdsSpmStatus.None ? Config.GetValue<Int32>(ConfigValues.SpmVCpuConsumption) : 0)) / x.cpu_cores);
            double? yUsage = y.usage_cpu_percent / (double)Config.GetValue<Int32>(ConfigValues.VcpuConsumptionPercentage);
            yUsage += ((double)(y.pending_vcpus_count + vm.num_of_cpus + (y.spm_status != VdsSpmStatus.None ? Config.GetValue<Int32>(ConfigValues.SpmVCpuConsumption) : 0)) / y.cpu_cores);
            // True only when both loads are known and x's projected load is higher than y's.
            return ((xUsage > yUsage) && (xUsage.HasValue & yUsage.HasValue));
        }

        /// <summary>
        /// No follow-up work is needed once a host is picked.
        /// </summary>
        internal override void BestVdsProcedure(VDS x) { }
    }
    
}
