/*
 * Maps one row of a data reader onto an event_subscriber_notification_methods object, reading
 * subscriber_id as a Guid and event_up_name and method_type as strings.
 */
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromevent_subscriber_notification_methodsFactory : IDomainObjectFactory<event_subscriber_notification_methods>
    {
        #region IDomainObjectFactory<event_subscriber_notification_methods> Members
        /// <summary>
        /// The reader must already be positioned on a row; this method reads only that row and
        /// never advances the reader.
        /// </summary>
        public event_subscriber_notification_methods Construct(IDataReader reader)
        {
            event_subscriber_notification_methods event_subscriber_notification_methods = new event_subscriber_notification_methods();
            int isubscriber_id = reader.GetOrdinal("subscriber_id");
            // Each column is checked for DB null first, because GetGuid and GetString cannot
            // return a null; a null column simply leaves the property unset.
            if (!reader.IsDBNull(isubscriber_id))
            {
                event_subscriber_notification_methods.subscriber_id = reader.GetGuid(isubscriber_id);
            }

            int ievent_up_name = reader.GetOrdinal("event_up_name");
            if (!reader.IsDBNull(ievent_up_name))
            {
                event_subscriber_notification_methods.event_up_name = reader.GetString(ievent_up_name);
            }

            int imethod_type = reader.GetOrdinal("method_type");
            if (!reader.IsDBNull(imethod_type))
            {
                event_subscriber_notification_methods.method_type = reader.GetString(imethod_type);
            }
            return event_subscriber_notification_methods;
        }
        #endregion
    }
}
