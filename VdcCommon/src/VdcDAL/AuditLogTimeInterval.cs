namespace VdcDAL
{

    /// <summary>
    /// Time Interval Enumerator 
    /// </summary>
    public enum AuditLogTimeInterval
    {

        /// <summary>
        /// No time interval
        /// </summary>
        NONE = 0,

        /// <summary>
        /// seconds in 1 second
        /// </summary>
        SECOND = 1,

        /// <summary>
        /// Seconds in 1 minute
        /// </summary>
        MINUTE = 60,

        /// <summary>
        /// Seconds in 1 hour
        /// </summary>
        HOUR = 3600,

        /// <summary>
        /// Seconds in 1 day
        /// </summary>
        DAY = 24 * 3600,

        /// <summary>
        /// Seconds in 1 week
        /// </summary>
        WEEK = 7 * 24 * 3600

    }
}
