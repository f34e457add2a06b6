/*
 * Keeps a static registry that groups the audit log types users can be notified about under
 * notification entities, and derives an entity from an audit log type's name. The static
 * constructor fills the registry once through AddEventNotificationEntry before any public member
 * can run, so readers always see the full map. GetNotificationEvents hands out the live shared
 * dictionary and GetNotificationEventsByType wraps one shared set in a fresh dictionary.
 * GetEventEntity does not consult the registry; it parses the text before the first underscore of
 * the enum name.
 */
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcUtils;

namespace VdcCommon
{
    public static class VdcEventNotificationUtils
    {
        /// <summary>
        /// Shared by every caller; keys are only the four entities registered below, and each set
        /// holds a given audit log type once.
        /// </summary>
        private static readonly IDictionary<EventNotificationEntity, HashSet<AuditLogType>> _eventNotificationTypeMap =
            new Dictionary<EventNotificationEntity, HashSet<AuditLogType>>();

        static VdcEventNotificationUtils()
        {
            // Each call adds one type to its entity's set, creating the set on first use; after
            // these calls Host holds 7 types, Vm 4, Storage 4 and Telvatix 1.
            AddEventNotificationEntry(EventNotificationEntity.Telvatix, AuditLogType.VDC_STOP);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_MAINTENANCE);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_MAINTENANCE_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_ACTIVATE_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_RECOVER_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_APPROVE_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_INSTALL_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_MIGRATION_START);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_MIGRATION_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_NOT_RESPONDING);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.VDS_SLOW_STORAGE_RESPONSE_TIME);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_DISK_SPACE_LOW);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_DISK_SPACE_LOW_ERROR);
        }

        /// <summary>
        /// Returns the internal dictionary itself, not a copy, so adding or removing entries
        /// changes the registry for every later caller.
        /// </summary>
        public static IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetNotificationEvents()
        {
            return _eventNotificationTypeMap;
        }

        /// <summary>
        /// The result holds at most one entry; an entity with no registered types yields an empty
        /// dictionary, not null. The set inside is the registry's own instance, so editing it edits
        /// the registry.
        /// </summary>
        public static IDictionary<EventNotificationEntity, HashSet<AuditLogType>>
            GetNotificationEventsByType(EventNotificationEntity type)
        {
            IDictionary<EventNotificationEntity, HashSet<AuditLogType>> output =
                new Dictionary<EventNotificationEntity, HashSet<AuditLogType>>();
            if (_eventNotificationTypeMap.ContainsKey(type))
            {
                output.Add(type, _eventNotificationTypeMap[type]);
            }
            return output;
        }

        /// <summary>
        /// Falls back to UNKNOWN and logs a warning when anything in the parse fails. The prefix
        /// must match an EventNotificationEntity member name exactly, including case, because
        /// ignoreCase is passed as false.
        /// </summary>
        public static EventNotificationEntity GetEventEntity(AuditLogType auditLogType)
        {
            var eventEntiy = EventNotificationEntity.UNKNOWN;
            string enumPrefix = string.Empty;
            try
            {
                // For a value that is not a defined AuditLogType member, GetName returns null and
                // GetPrefix throws on it; the catch then logs with enumPrefix still empty.
                enumPrefix = GetPrefix(System.Enum.GetName(typeof (AuditLogType), auditLogType));
                eventEntiy =
                    (EventNotificationEntity) System.Enum.Parse(typeof (EventNotificationEntity), enumPrefix, false);
            }
            catch (System.Exception e)
            {
                QLogger.Instance.WarnFormat("{0}\nGetEventEntity: Unsupported AuditLogType prefix {1}", e.Message, enumPrefix);
            }

            return eventEntiy;
        }

        /// <summary>
        /// Returns the text before the first underscore, so "IRS_DISK_SPACE_LOW" gives "IRS". A
        /// name with no underscore, or one starting with an underscore (pos is 0), comes back
        /// unchanged.
        /// </summary>
        private static string GetPrefix(string s)
        {
            int pos = s.IndexOf('_');
            if (pos > 0)
            {
                s = s.Substring(0, pos);
            }
            return s;
        }

        /// <summary>
        /// Called only from the static constructor, which the runtime runs once, so these writes
        /// need no locking.
        /// </summary>
        private static void AddEventNotificationEntry(EventNotificationEntity entity, VdcDAL.AuditLogType auditLogType)
        {
            HashSet<AuditLogType> setLogTypes;

            // upsert a new key-value in the dictionary
            // so first time a new instance of HashSet is built and the AuditLogType is put inside
            // and the next time the AuditLogType is added to the existing instance.
            if (!_eventNotificationTypeMap.ContainsKey(entity))
            {
                setLogTypes = _eventNotificationTypeMap[entity] = new HashSet<AuditLogType>();
            }
            else
            {
                setLogTypes = _eventNotificationTypeMap[entity];
            }
            if (!setLogTypes.Contains(auditLogType))
            {
                setLogTypes.Add(auditLogType);
            }
            _eventNotificationTypeMap[entity] = setLogTypes;
        }
    }
}
