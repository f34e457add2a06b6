/*
 * Maps each notification entity category to the set of audit log types that can notify about it,
 * filled once by the static constructor through AddEventNotificationEntry. It also derives an
 * entity for a single audit log type from the text of its enum name. The two are separate:
 * GetEventEntity never consults the map, so a type listed under Host is not thereby resolved to
 * Host. Both getters hand out the shared sets themselves, so a caller that edits them changes what
 * every later caller sees.
 */
using System;
using System.Collections.Generic;
using VdcCommon.BusinessEntities;
using VdcUtils;

namespace VdcCommon
{
    public static class VdcEventNotificationUtils
    {
        /// <summary>
        /// Each set is created on the first add for its entity and the same instance stays under
        /// that key afterwards.
        /// </summary>
        private static readonly IDictionary<EventNotificationEntity, HashSet<AuditLogType>> _eventNotificationTypeMap;

        /// <summary>
        /// Runs once, before any member is first used, so the map is complete before a getter reads
        /// it; an entity with no entries here has no key at all.
        /// </summary>
        static VdcEventNotificationUtils()
        {
            // Init Event to Entity mapping

            _eventNotificationTypeMap = new Dictionary<EventNotificationEntity, HashSet<AuditLogType>>();

            // RHEV-M
            AddEventNotificationEntry(EventNotificationEntity.Telvatix, AuditLogType.VDC_STOP);

            // Host
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.USER_VDS_MAINTENANCE);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.USER_VDS_MAINTENANCE_MIGRATION_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_ACTIVATE_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_RECOVER_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_APPROVE_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Host, AuditLogType.VDS_INSTALL_FAILED);

            // Vm
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_MIGRATION_START);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_MIGRATION_FAILED);
            AddEventNotificationEntry(EventNotificationEntity.Vm, AuditLogType.VM_NOT_RESPONDING);

            // Storage
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.VDS_SLOW_STORAGE_RESPONSE_TIME);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_FAILURE);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_DISK_SPACE_LOW);
            AddEventNotificationEntry(EventNotificationEntity.Storage, AuditLogType.IRS_DISK_SPACE_LOW_ERROR);
        }

        /// <summary>
        /// Retrieves all notification events mapped by entity type.
        /// </summary>
        public static IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetNotificationEvents()
        {
            return _eventNotificationTypeMap;
        }

        /// <summary>
        /// Gets the events related to specific entity type.
        /// </summary>
        /// <param name="type">The type for the query.</param>
        /// <returns>Associated events to a certain <see cref="EventNotificationEntity"/> type.</returns>
        public static IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetNotificationEventsByType(EventNotificationEntity type)
        {
            var retVal = new Dictionary<EventNotificationEntity, HashSet<AuditLogType>>();

            // An entity absent from the map yields an empty dictionary rather than an entry with
            // an empty set.
            if (_eventNotificationTypeMap.ContainsKey(type))
            {
                retVal.Add(type, _eventNotificationTypeMap[type]);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the event source entity according to event prefix.
        /// </summary>
        public static EventNotificationEntity GetEventEntity(AuditLogType auditLogType)
        {
            var retVal = EventNotificationEntity.UNKNOWN;
            var prefix = string.Empty;

            try
            {
                // Extract the prefix from the AuditLogType (Queries all before the first '_')
                prefix = GetPrefix(Enum.GetName(typeof(AuditLogType), auditLogType));

                // Parsing is case-sensitive, so the prefix must equal an EventNotificationEntity
                // member name exactly; VM_FAILURE gives "VM", which parses only if a member is
                // spelled "VM".
                retVal = (EventNotificationEntity)Enum.Parse(typeof(EventNotificationEntity), prefix, false);
            }
            catch (Exception e)
            {
                // Also reached when the value has no enum name: GetName returns null, GetPrefix
                // fails on it, and the logged prefix is still empty; UNKNOWN is returned either
                // way.
                QLogger.Instance.WarnFormat("{0}\nGetEventEntity: Unsupported AuditLogType prefix {1}", e.Message, prefix);
            }

            return retVal;
        }

        private static string GetPrefix(string s)
        {
            var index = s.IndexOf('_');

            // Cuts only when the first underscore is past position 0: "IRS_DISK_SPACE_LOW" gives
            // "IRS", while a name with no underscore (-1) or a leading one (0) comes back whole.
            if (index > 0)
            {
                s = s.Substring(0, index);
            }

            return s;
        }

        private static void AddEventNotificationEntry(EventNotificationEntity entity, AuditLogType auditLogType)
        {
            HashSet<AuditLogType> hs;

            if (!_eventNotificationTypeMap.ContainsKey(entity))
            {
                // Create new event list for the entity type
                hs = _eventNotificationTypeMap[entity] = new HashSet<AuditLogType>();
            }
            else
            {
                hs = _eventNotificationTypeMap[entity];
            }

            // Registering a type already present leaves the set unchanged.
            if (!(hs.Contains(auditLogType)))
            {
                // Add new event entry
                hs.Add(auditLogType);
            }
            // Stores the same set instance the map already held.
            _eventNotificationTypeMap[entity] = hs;
        }
    }
}
