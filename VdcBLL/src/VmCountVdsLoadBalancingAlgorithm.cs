/*
 * Sorts hosts into over-used, ready and under-used groups by how many VMs they run per CPU core,
 * with limits read from configuration keys chosen by RunVmCommandBase.DefaultSelectionAlgorithm.
 * The base LoadBalance fills AllRelevantVdss, calls the three Init methods in order, then moves
 * VMs between the groups. For any other selection algorithm the limits stay zero.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// The vm count load balancing algorithm
    /// </summary>
    public class VmCountVdsLoadBalancingAlgorithm : VdsLoadBalancingAlgorithm
    {
        public VmCountVdsLoadBalancingAlgorithm(VDSGroup group)
            : base(group)
        {
        }

        protected override void InitOverUtilizedList()
        {
            int vmCount = 0;
            switch (RunVmCommandBase.DefaultSelectionAlgorithm)
            {
                case VdsSelectionAlgorithm.VmCount:
                    vmCount = Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHost);
                    break;
                case VdsSelectionAlgorithm.VmCountDistributeVm:
                    vmCount = Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHostDistribute);
                    break;
            }
            // Example: a limit of 4 on a 2-core host marks it over-used above 8 VMs. The busiest
            // hosts come first, so they are handled first. A host with no cpu_cores value makes
            // the product null, the comparison false, and the host is left out.
            this.OverUtilizedServers =
                AllRelevantVdss
                    .Where(
                        p => (p.vm_count > (vmCount * p.cpu_cores)))
                    .OrderByDescending(p => p.vm_count)
                    .ToDictionary(i => i.vds_id);
        }

        protected override void InitReadyToMigrationList()
        {
            int highVdsCount = 0;
            int lowVdsCount = 0;

            int limitPercentage = Config.GetValue<int>(ConfigValues.LoadBalancerThresholdLimitPercentage);

            switch (RunVmCommandBase.DefaultSelectionAlgorithm)
            {
                case VdsSelectionAlgorithm.VmCount:
                    // Integer math: 80 percent of 10 allowed gives min(8, 9) = 8. The minus one
                    // keeps this limit below the over-used limit even at 100 percent.
                    highVdsCount = Math.Min(
                        (limitPercentage * Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHost)) / 100,
                        Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHost) - 1);
                    lowVdsCount = Config.GetValue<int>(ConfigValues.LoadBalancerVMCount_LowHosts);
                    break;
                case VdsSelectionAlgorithm.VmCountDistributeVm:
                    highVdsCount = Math.Min(
                        (limitPercentage * Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHostDistribute)) / 100,
                        Config.GetValue<int>(ConfigValues.TotalVMsAllowedOnHostDistribute) - 1);
                    lowVdsCount = Config.GetValue<int>(ConfigValues.LoadBalancerVMCountEvenDistribution_LowHosts);
                    break;
            }
            // The band is [low * cores, high * cores). It does not overlap the under-used list,
            // whose limit is the same low value. This list is not sorted.
            ReadyToMigrationServers =
                AllRelevantVdss.Where(
                    p => p.vm_count < (highVdsCount * p.cpu_cores)
                        && p.vm_count >= (lowVdsCount * p.cpu_cores)).
                        ToDictionary(i => i.vds_id);
        }

        protected override void InitUnderUtilizedList()
        {
            int vmCount = 0;
            switch (RunVmCommandBase.DefaultSelectionAlgorithm)
            {
                case VdsSelectionAlgorithm.VmCount:
                    vmCount = Config.GetValue<int>(ConfigValues.LoadBalancerVMCount_LowHosts);
                    break;
                case VdsSelectionAlgorithm.VmCountDistributeVm:
                    vmCount = Config.GetValue<int>(ConfigValues.LoadBalancerVMCountEvenDistribution_LowHosts);
                    break;
            }
            // The emptiest hosts come first, so their VMs are moved first.
            this.UnderUtilizedServers =
                AllRelevantVdss
                    .Where(
                        p => p.vm_count < (vmCount * p.cpu_cores))
                    .OrderBy(p => p.vm_count)
                    .ToDictionary(i => i.vds_id);
        }

        protected override VM GetBestVmToMigrate(System.Collections.Generic.List<VM> vms, int vdsId)
        {
            // Takes the first VM as listed and ignores dedicated_vm_for_vds. The base class only
            // calls this when the list is not empty.
            return vms[0];
        }
    }
}
