/*
 * Lists notification events as CLINotificationEvent objects. Each object pairs an entity and an
 * audit log type with a second audit log type found through the notification event map. Events
 * come from VdcEventNotificationUtils, filtered to one entity for Storage, Host or Vm and
 * unfiltered for any other value. GetEventMap fetches the map once per record, keyed by enum
 * member name.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;


namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "NotificationEvents", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Notification_Events : PSEventNotificationCmdlet
    {
        /// <summary>
        /// Keeps the enum default when the parameter is omitted; QProcessRecord filters only when
        /// the value is Storage, Host or Vm.
        /// </summary>
        private EventNotificationEntity _EventNotificationEntity;

        [ValidateEnumMemeber(typeof(EventNotificationEntity), "EventNotificationEntity", "UNKNOWN")]
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string EventNotificationEntity
        {
            get
            {
                return _EventNotificationEntity.ToString();
            }
            set
            {
                // The parse is case-sensitive and throws ArgumentException for a name that is not
                // an EventNotificationEntity member.
                _EventNotificationEntity = (EventNotificationEntity)Enum.Parse(typeof(VdcCommon.EventNotificationEntity), value);
            }
        }

        protected override string getErrorType()
        {
            return "UnableToGetNotificationEvents";
        }


        protected override void QProcessRecord()
        {
            IDictionary<EventNotificationEntity, HashSet<AuditLogType>> retVal;
            switch (_EventNotificationEntity)
            {
                case VdcCommon.EventNotificationEntity.Storage:
                case VdcCommon.EventNotificationEntity.Host:
                case VdcCommon.EventNotificationEntity.Vm:
                    retVal = VdcEventNotificationUtils.GetNotificationEventsByType(_EventNotificationEntity);
                    break;
                default:
                    retVal = VdcEventNotificationUtils.GetNotificationEvents();
                    break;
            }
            if (retVal != null)
            {
                Dictionary<string, string> map = GetEventMap();
                foreach (KeyValuePair<EventNotificationEntity, HashSet<AuditLogType>> entry in retVal)
                {
                    foreach (AuditLogType item in entry.Value)
                    {
                        // Enum.GetName gives the member's name as a string, which is then looked
                        // up among the event_up_name keys of the map.
                        string subject = System.Enum.GetName(typeof(AuditLogType), item);
                        string itemStr = string.Empty;
                        if (map.ContainsKey(subject))
                        {
                            itemStr = map[subject];
                        }
                        // The mapped name is parsed with ignoreCase set to true, so its casing
                        // does not have to match the AuditLogType member.
                        AuditLogType dwItem = (AuditLogType)Enum.Parse(typeof(AuditLogType), itemStr, true);
                        WriteObject(new CLINotificationEvent(entry.Key, item, dwItem));
                    }
                }
            }
        }

        private Dictionary<string, string> GetEventMap()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // A null result or null ReturnValue leaves the map empty.
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetNotificationEventMap, new VdcQueryParametersBase());
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                foreach (event_map eventMap in (List<event_map>)queryRetVal.ReturnValue)
                {
                    // Dictionary.Add throws ArgumentException if two rows share the same
                    // event_up_name.
                    map.Add(eventMap.event_up_name, eventMap.event_down_name);
                }
            }

            return map;
        }
    }
}
