using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetAllFromevent_notification_methods.
    /// </summary>
    internal class GetAllFromevent_notification_methodsFactory : IDomainObjectFactory<event_notification_methods>
    {
        /// <summary>
        /// Constructs an instance of <see cref="event_notification_methods" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of event_notification_methods.</returns>
        public event_notification_methods Construct(IDataReader reader)
        {
            // A null method_type leaves the property at its default.
            event_notification_methods getAllFromevent_notification_methods = new event_notification_methods();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("method_id");
            if (!reader.IsDBNull(ordinal))
            {
                getAllFromevent_notification_methods.method_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("method_type");
            if (!reader.IsDBNull(ordinal))
            {
                // method_type is stored as text and parsed by name, ignoring case; text that names
                // no member makes Enum.Parse throw and fails the row.
                string methodTypeConv = reader.GetString(ordinal);
                getAllFromevent_notification_methods.method_type = (VdcCommon.EventNotificationMethods)Enum.Parse(typeof(VdcCommon.EventNotificationMethods), methodTypeConv, true);
            }
            return getAllFromevent_notification_methods;
        }
    }
}
