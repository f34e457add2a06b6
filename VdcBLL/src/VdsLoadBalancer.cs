/*
 * Runs load balancing on a fixed timer, once per configured interval. Each tick reads all
 * clusters, builds the load-balancing algorithm for each cluster that has a selection algorithm,
 * and runs it. The timer starts disabled, and only EnableLoadBalancer switches it on or off.
 */
using System.Collections.Generic;
using System.Timers;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    internal static class VdsLoadBalancer
    {
        private static Timer _timer;

        static VdsLoadBalancer()
        {
            // The interval is configured in minutes and converted to milliseconds; a setting of 1
            // gives 60000.
            _timer = new Timer(Config.GetValue<int>(ConfigValues.VdsLoadBalancingeIntervalInMinutes) * 1000 * 60);
            _timer.Elapsed += new ElapsedEventHandler(PerformLoadBalancing);
        }

        private static void PerformLoadBalancing(object sender, ElapsedEventArgs e)
        {
            QLogger.Instance.Debug("VdsLoadBalancer: Load Balancer timer entered.");
            try
            {
                // Switched off so a slow run can't overlap the next tick. The finally block turns
                // it back on even after an exception, which also overrides an
                // EnableLoadBalancer(false) call made during the run.
                _timer.Enabled = false;

                List<VDSGroup> vdsGroupList = DbFacade.Instance.GetAllVDSGroups();
                VdsLoadBalancingAlgorithm lba = null;

                foreach (VDSGroup tempVDSGroup in vdsGroupList)
                {
                    if (tempVDSGroup.selection_algorithm != VdsSelectionAlgorithm.None)
                    {
                        #region Load Balancer Algorithm
                        // A new algorithm instance is built for each cluster on every tick.
                        lba = VdsLoadBalancingAlgorithm.CreateVdsLoadBalancingAlgorithm(tempVDSGroup);

                        QLogger.Instance.DebugFormat("VdsLoadBalancer: Starting load balance for cluster: {0}, algorithm: {1}.",
                            tempVDSGroup.name, tempVDSGroup.selection_algorithm.ToString());
                        QLogger.Instance.DebugFormat("VdsLoadBalancer: high util: {0}, low util: {1}, duration: {2}, threashold: {3}",
                            tempVDSGroup.high_utilization, tempVDSGroup.low_utilization, tempVDSGroup.cpu_over_commit_duration_minutes,
                            Config.GetValue<int>(ConfigValues.VdsLoadBalencingApplyThresholdInMinutes));

                        lba.LoadBalance();
                        #endregion
                    }
                    else
                    {
                        QLogger.Instance.DebugFormat("VdsLoadBalancer: Cluster {0} skipped because no selection algorithm selected.", tempVDSGroup.name);
                    }
                }
            }
            finally
            {
                _timer.Enabled = true;
            }
        }

        /// <summary>
        /// Enabling starts a full interval before the first run.
        /// </summary>
        internal static void EnableLoadBalancer(bool enable)
        {
            _timer.Enabled = enable;
        }
    }
}
