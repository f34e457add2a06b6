/*
 * Builds an event_notification_methods object from a reader row: method_id is read as an integer
 * and method_type, stored as text, is parsed into the EventNotificationMethods enumeration.
 */
using System;
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class Getevent_notification_methodsBymethod_typeFactory : IDomainObjectFactory<event_notification_methods>
    {
        #region IDomainObjectFactory Members

        public event_notification_methods Construct(IDataReader reader)
        {
            event_notification_methods event_notification_methods = new event_notification_methods();

            //Getting values from the IDataReader interface
            
        int method_id_ordinal = reader.GetOrdinal("method_id");
        if (!reader.IsDBNull(method_id_ordinal))
        {
            event_notification_methods.method_id = reader.GetInt32(method_id_ordinal);
        }
        int method_type_ordinal = reader.GetOrdinal("method_type");
        if (!reader.IsDBNull(method_type_ordinal))
        {
            string strmethod_type = reader.GetString(method_type_ordinal);
	        // Enum.Parse ignores letter case here, so stored text differing from a member name
	        // only in case still matches; text naming no member throws ArgumentException.
	        event_notification_methods.method_type = (VdcCommon.EventNotificationMethods)Enum.Parse(typeof(VdcCommon.EventNotificationMethods), strmethod_type, true);
        }
 

            return event_notification_methods;
        }

        #endregion
    }
} 
