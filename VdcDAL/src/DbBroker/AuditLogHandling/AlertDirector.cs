namespace VdcDAL.DbBroker.AuditLogHandling
{
    /// <summary>
    /// Logic decides on alert processing
    /// </summary>
    public static class AlertDirector
    {
        /// <summary>
        /// This function compose an audit alert log
        /// based on an object and UpdateID
        /// Logs the alert in the DB
        /// </summary>
        /// <param name="auditLogable"></param>
        /// <param name="logType"></param>
        public static void Alert(AuditLogableBase auditLogable, AuditLogType logType)
        {
            // Composition and storage of the entry are left to AuditLogDirector; this only passes
            // the object and the log type through unchanged.
            AuditLogDirector.log(auditLogable, logType);
        }

        /// <summary>
        /// This function removes alerts related to the same Vds id and type
        /// </summary>
        /// <param name="vdsId"></param>
        /// <param name="type"></param>
        public static void RemoveVdsAlert(int vdsId, AuditLogType type)
        {
            // The enum is cast to its integer value, so the stored alert type must keep matching
            // the numbering of AuditLogType.
            DbFacade.Instance.RemoveAuditAlertLogByVdsIDAndType(vdsId, (int)type);
        }

        /// <summary>
        /// This function removes alerts
        /// </summary>
        /// <param name="vdsId"></param>
        /// <param name="removeConfigAlerts"></param>
        public static void RemoveAllVdsAlerts(int vdsId, bool removeConfigAlerts)
        {
            // The flag decides whether configuration alerts for the host are cleared along with
            // the rest.
            DbFacade.Instance.RemoveAuditLogAlertsByVdsID(vdsId, removeConfigAlerts);
        }
    }
}
