using System;
using VdcUtils;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Data;

namespace VdcBLL
{
    /// <summary>
    /// Deletes audit log entries older than the configured aging limit once a day, at the
    /// configured time of day.
    /// </summary>
    internal class AuditLogCleanupManager
    {
        private static readonly AuditLogCleanupManager _instance = new AuditLogCleanupManager();

        private readonly System.Timers.Timer mTimer;

        public static AuditLogCleanupManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Only the time of day matters in practice, because the date is pushed forward a day at a
        /// time until it is in the future.
        /// </summary>
        private DateTime mAuditLogCleanupTime = Config.GetValue<DateTime>(VdcUtils.ConfigValues.AuditLogCleanupTime);

        private AuditLogCleanupManager()
        {
            //just to init timer
            mTimer = new System.Timers.Timer(getNextInterval().TotalMilliseconds);
            mTimer.Elapsed += OnTimer;
            mTimer.Enabled = true;
        }

        private TimeSpan getNextInterval()
        {
            // Adds a day at a time until the configured time lies in the future, so the interval
            // stays positive however far in the past the configured date is.
            DateTime now = DateTime.Now;
            while (now >= mAuditLogCleanupTime)
            {
                // Rolls the expected start date to next day
                mAuditLogCleanupTime = mAuditLogCleanupTime.AddDays(1);
            }

            return TimeSpan.FromTicks(mAuditLogCleanupTime.Ticks - now.Ticks);
        }

        public void OnTimer(object obj, System.Timers.ElapsedEventArgs arg)
        {
            try
            {
                QLogger.Instance.Debug("AuditLogCleanupManager::deleteAgedOutAuditLogs - entered");
                // An aging limit of 30 deletes entries older than the moment thirty days ago.
                DateTime agedOutDate = DateTime.Now.AddDays(
                    Config.GetValue<int>(ConfigValues.AuditLogAgingThreashold) * -1
                );
                DbFacade.Instance.RemoveAuditLogOlderThenDateTime(agedOutDate);
            }
            catch (Exception exc)
            {
                QLogger.Instance.Error("AuditLogCleanupManager::deleteAgedOutAuditLogs() - failed with exception", exc);
            }
            // Rescheduling happens even after a failed deletion, so the cleanup keeps running on
            // the following days.
            mTimer.Interval = getNextInterval().TotalMilliseconds;
        }
    }
}
