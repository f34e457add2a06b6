/*
 * Reads the reader's current row into a new event_notification_methods. method_id is copied as an
 * integer. method_type is read as text and parsed into an EventNotificationMethods value. A NULL
 * column leaves its field unset.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using VdcCommon;
    internal class Getevent_notification_methodsBymethod_idFactory : IDomainObjectFactory<event_notification_methods>
    {
        #region IDomainObjectFactory<event_notification_methods> Members

        public event_notification_methods Construct(IDataReader reader)
        {
            event_notification_methods event_notification_methods = new event_notification_methods();
            // GetOrdinal fails if either column is missing from the result set.
            int method_id = reader.GetOrdinal("method_id");

            if (!reader.IsDBNull(method_id))
            {
                event_notification_methods.method_id = reader.GetInt32(method_id);

            }
            int method_type = reader.GetOrdinal("method_type");

            if (!reader.IsDBNull(method_type))
            {
                // Enum.Parse with ignoreCase true accepts a member name in any letter case, and it
                // also accepts a numeric string. Text that matches no member, or is empty, throws
                // ArgumentException and aborts the whole row.
                string temp = reader.GetString(method_type);
                event_notification_methods.method_type = (EventNotificationMethods)Enum.Parse(typeof(EventNotificationMethods), temp, true);

            }
            return event_notification_methods;
        }

        #endregion
    }
}
