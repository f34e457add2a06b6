/*
 * Turns a notification entity and its up and down audit log types into their enum member names for
 * display.
 */
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcUtils;

namespace CalvaRix
{
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    internal class CLINotificationEvent : CLIObject
    {
        public CLINotificationEvent(EventNotificationEntity entity, AuditLogType eventUpName, AuditLogType eventDownName)
        {
            // Enum.GetName returns null for a value with no named member, so any of the three
            // properties can be null.
            Entity = System.Enum.GetName(typeof(EventNotificationEntity),entity);
            EventUpName = System.Enum.GetName(typeof(AuditLogType), eventUpName);
            EventDownName = System.Enum.GetName(typeof(AuditLogType), eventDownName);
        }

        public string Entity {get;set;}
        public string EventUpName {get;set;}
        public string EventDownName {get;set;}
    }
}
