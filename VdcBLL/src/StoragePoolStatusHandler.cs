using System;
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to handle storage pool changed status to non-operational and back to healthy in timer thread.
    /// We delay the treatment in this class in case storage problems caused pool to be reported as non-operational incorrectly.
    /// </summary>
    internal static class StoragePoolStatusHandler
    {

        /// <summary>
        /// A list of all non operational pools that are currently being monitored for a change in their status. 
        /// </summary>
        private static Dictionary<Guid, System.Timers.Timer>  _nonOperationalPools = new Dictionary<Guid,System.Timers.Timer>();

        /// <summary>
        /// This function is called when there is a change in the status of a pool. 
        /// We monitor all pools that change their status to non-operational, and if after a short time, they did not 
        /// change their status, we mark them as problematic. 
        /// This monitoring is used to handle cases where the monitoring changed the status of the pool due to
        /// temporary problems with storage.  
        /// </summary>
        /// <param name="poolId">The id of the pool that its status has changed</param>
        /// <param name="status">The new status of the pool</param>
        public static void PoolStatusChanged(Guid poolId, StoragePoolStatus status)
        {
            // A pool leaves monitoring only when it reports a status other than NonOperational; a
            // repeated NonOperational report falls through to the next branch and replaces the
            // timer.
            if (_nonOperationalPools.ContainsKey(poolId) && status != StoragePoolStatus.NotOperational)
            {
                System.Timers.Timer timer = _nonOperationalPools[poolId];
                if (timer!=null)
                {
                    lock (timer)
                    {
                        // Stopping the timer first keeps a pending Elapsed from treating a pool
                        // that has already recovered.
                        timer.Stop();
                    }
                }
                lock(_nonOperationalPools)
                {
                    _nonOperationalPools.Remove(poolId);    
                }
            }
            else if (status == StoragePoolStatus.NotOperational)
            {
                lock (_nonOperationalPools)
                {
                    // The timeout setting is in minutes and the timer takes milliseconds, so a
                    // setting of 5 gives 300000 ms.
                    System.Timers.Timer timer = new System.Timers.Timer(VdcUtils.Config.GetValue<int>(VdcUtils.ConfigValues.MaintenanceTimeoutInMinutesForTakingSpmDown) * 60000);
                    timer.Elapsed += delegate (object a, System.Timers.ElapsedEventArgs d)
                    {
                        try
                        {
                            // The Elapsed handler runs on a pool thread, so it checks again that
                            // the pool is still monitored and rereads its status, since either may
                            // have changed since the timer started.
                            if (_nonOperationalPools.ContainsKey(poolId))
                            {
                                storage_pool p = DbFacade.Instance.GetStoragePoolById(poolId);
                                if (p != null && p.status == StoragePoolStatus.NotOperational)
                                {
                                    NonOperationalPoolTreatment(p, timer);
                                }
                            }
                        }
                        catch
                        {
                            // Any failure during treatment stops this timer for good; the pool
                            // stays in the dictionary until its status changes again.
                            if (timer!=null && timer.Enabled)
                            {
                                lock (timer)
                                {
                                    timer.Enabled = false; 
                                }
                            }
                        }                  
                    };
                    timer.Start();
                    // A second NonOperational report for the same pool stops the earlier timer
                    // before its entry is overwritten, so only one timer can fire.
                    System.Timers.Timer oldTimer;
                    if (_nonOperationalPools.TryGetValue(poolId, out oldTimer) && oldTimer != null)
                    {
                        lock (oldTimer)
                        {
                            oldTimer.Stop();
                        }
                        oldTimer.Dispose();
                    }
                    _nonOperationalPools[poolId] = timer; 
                }
            }
        }

        /// <summary>
        /// This function is called when a non-operational pool has been non-operational for too long, or in
        /// other words, the monitoring did not bring it back to be up again. 
        /// </summary>
        /// <param name="pool">The storage pool that was made not-operational</param>
        /// <param name="timer">The timer that handles the monitoring of the pool</param>
        private static void NonOperationalPoolTreatment(storage_pool pool, System.Timers.Timer timer)
        {
            // The flag is set when a host in the pool is still working while the pool stays
            // non-operational, so the fault is treated as lying with the storage and not with the
            // hosts.
            bool spmIsDown = false; 
            if (pool.spm_vds_id != null)
            {
                VDS spm = DbFacade.Instance.GetVdsByVdsId(pool.spm_vds_id.Value);
                // An SPM that reports Up while the pool has been non-operational past the timeout
                // leads to the pool being marked problematic.
                if (spm.status == VDSStatus.Up)
                    spmIsDown = true; 
            }
            else  // if theres no spm 
            {
                // With no SPM, one running host in the pool is enough to mark it problematic.
                if (StorageHandlingCommandBase.GetAllRunningVdssInPool(pool).Count > 0)
                    spmIsDown = true;  
            }

            // mark the pool as problematic and stop monitoring it
            if (spmIsDown)
            {
                Backend.Instance.RunAction(VdcActionType.SetStoragePoolStatus,
                                           new SetStoragePoolStatusParameters(pool.id,
                                                                              StoragePoolStatus.Problematic,
                                                                              AuditLogType.IRS_STOP_MONITORING));
                // Leaving the dictionary and disabling the timer ends monitoring, so the pool is
                // marked problematic only once per NonOperational period.
                lock (_nonOperationalPools)
                {
                    _nonOperationalPools.Remove(pool.id);
                }
                if (timer != null && timer.Enabled)
                {
                    lock (timer)
                    {
                        timer.Enabled = false; 
                    }
                }
            }
        }

        /// <summary>
        /// Goes over all the storage pools and start monitoring problems they have with their status.
        /// </summary>
        public static void Init()
        {
            // On startup, pools already stored as NonOperational start a fresh timeout, since no
            // timers survive a restart.
            List<storage_pool> pools = DbFacade.Instance.GetAllFromStoragePool();
            foreach (storage_pool spool in pools)
            {
                if (spool.status == StoragePoolStatus.NotOperational)
                {
                    PoolStatusChanged(spool.id, StoragePoolStatus.NotOperational);
                }
            }
        }

    }
}
