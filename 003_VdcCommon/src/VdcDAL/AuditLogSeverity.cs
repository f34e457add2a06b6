namespace VdcDAL
{
    /// <summary>
    /// ALERT is 10 rather than 3, which leaves a gap; code that compares severities by number
    /// treats ALERT as the highest of these.
    /// </summary>
    public enum AuditLogSeverity
    {
        NORMAL = 0,
        WARNING = 1,
        ERROR = 2,
        ALERT = 10,
    }
}
