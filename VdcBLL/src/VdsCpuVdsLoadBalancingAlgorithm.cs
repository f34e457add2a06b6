using System;
using System.Linq;
using VdcDAL;
using VdcUtils;
using VdsBroker;

namespace VdcBLL
{
    /// <summary>
    /// The cpu load balancing algorithm
    /// </summary>
    public class VdsCpuVdsLoadBalancingAlgorithm : VdsLoadBalancingAlgorithm
    {
        public VdsCpuVdsLoadBalancingAlgorithm(VDSGroup group)
            : base(group)
        {
        }

        /// <summary>
        /// fills the over-utilized list - the list contains VDSs, in which cpu is above the defined threshold.
        /// </summary>
        protected override void InitOverUtilizedList()
        {
            //can't use max-cpu-load - need to use the host-specific value: % utilization / cores
            OverUtilizedServers = AllRelevantVdss
                                    .Where(p => p.usage_cpu_percent >= p.high_utilization && p.cpu_over_commit_time_stamp != null &&
                                        (DateTime.Now - p.cpu_over_commit_time_stamp.Value).TotalMinutes >= p.cpu_over_commit_duration_minutes)
                                   .OrderByDescending(p => p.usage_cpu_percent * p.cpu_cores / p.vds_strength)
                                   .ToDictionary(i => i.vds_id);

            QLogger.Instance.DebugFormat("VdsLoadBalancer: number of over utilized vdss found: {0}.",
                OverUtilizedServers.Count);
        }

        /// <summary>
        /// fills the ready-to-migration list - the list contains VDSs, in which cpu is below the defined threshold.
        /// </summary>
        protected override void InitReadyToMigrationList()
        {
            // For example, with a high use of 80, a 90% threshold and a reserve of 5, the limit is
            // min(72, 75) = 72.
            int highVdsCount = System.Math.Min(
                    (Config.GetValue<int>(ConfigValues.LoadBalancerThresholdLimitPercentage) * VdsGroup.high_utilization) / 100,
                    VdsGroup.high_utilization - Config.GetValue<int>(ConfigValues.SpmCpuConsumptionEvenDistribution));

            //prefer good utilization servers
            ReadyToMigrationServers = AllRelevantVdss.Where(
                   p => (p.usage_cpu_percent + CalcSpmCpuConsumption(p)) < highVdsCount && (p.usage_cpu_percent > p.low_utilization)).
                   OrderBy(p => p.usage_cpu_percent * p.cpu_cores / p.vds_strength).
                   ToDictionary(i => i.vds_id);

            QLogger.Instance.DebugFormat("VdsLoadBalancer: max cpu limit: {0}, number of ready to migration vdss: {1}",
                                             highVdsCount, ReadyToMigrationServers.Count);
        }

        /// <summary>
        /// Calculates the cpu consumption added by the SPM role of the server.
        /// </summary>
        /// <param name="vds">The server</param>
        /// <returns>The cpu consumption, 0 if the server is not SPM</returns>
        private int CalcSpmCpuConsumption(VDS vds)
        {
            // The SPM load is spread across the cores. The Value call throws if the core count is
            // null.
            return (vds.spm_status != VdsSpmStatus.None ?
                        (Config.GetValue<int>(ConfigValues.SpmCpuPercentage) * Config.GetValue<int>(ConfigValues.SpmCpuConsumptionEvenDistribution)) / vds.cpu_cores.Value : 0);
        }

        /// <summary>
        /// fills the under utilized list - the list contains VDSs, in which cpu is below the low utilization threshold.
        /// </summary>
        protected override void InitUnderUtilizedList()
        {
            UnderUtilizedServers = AllRelevantVdss
                                    .Where(p => (p.usage_cpu_percent < p.low_utilization
                                                 && p.cpu_over_commit_time_stamp != null
                                                && (DateTime.Now - p.cpu_over_commit_time_stamp.Value).TotalMinutes >= p.cpu_over_commit_duration_minutes))
                                    .OrderByDescending(p => p.vm_count)
                                   .ThenByDescending(p => p.usage_cpu_percent * p.cpu_cores / p.vds_strength)
                                   .ToDictionary(i => i.vds_id);

            QLogger.Instance.DebugFormat("VdsLoadBalancer: number of under utilized vdss found: {0}.", UnderUtilizedServers.Count);
        }

        protected override VM GetBestVmToMigrate(System.Collections.Generic.List<VM> vms, int vdsId)
        {
            VM vmToMigrate = null;
            // First, try to migrate a vm that
            // 1) Isn't dedicated to this server
            vmToMigrate = vms.
                Where(v => (!v.dedicated_vm_for_vds.HasValue || v.dedicated_vm_for_vds.Value != vdsId)).
                OrderBy(v => v.usage_cpu_percent * v.num_of_cpus).
                FirstOrDefault();
            // 2) If not found, get a vm w/o the first limitation
            if (null == vmToMigrate)
            {
                QLogger.Instance.Debug("VdsLoadBalancer: vm selection - no vm without pending found.");
                // Here every machine is dedicated to this host. The list was checked to be
                // non-empty, so First cannot throw.
                vmToMigrate = vms.
                    OrderBy(v => v.usage_cpu_percent).First();
            }
            QLogger.Instance.DebugFormat("VdsLoadBalancer: vm selection - selected vm: {0}, cpu: {1}.",
                vmToMigrate.vm_name, vmToMigrate.usage_cpu_percent);
            return vmToMigrate;
        }
    }
}
