namespace VdcDAL
{
    /// <summary>
    /// Alert is 10 rather than 3, which leaves a gap; code that compares severities by number
    /// treats Alert as the highest of these.
    /// </summary>
    public enum AuditLogSeverity
    {
        Normal = 0,
        Warning = 1,
        Error = 2,
        Alert = 10,
    }
}
