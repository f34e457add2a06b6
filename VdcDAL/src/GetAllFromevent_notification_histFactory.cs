using System.Data;
using System.Text;

namespace VdcDAL
{
    /// <summary>
    /// Template code provides simple factory for creating concrete domain data objects.
    /// Move data from the open reader into the properties of the constructed 
    /// data object.
    /// </summary>
    internal class GetAllFromevent_notification_histFactory : IDomainObjectFactory<event_notification_hist>
    {
        /// <summary>
        /// Instantiates a object of type event_notification_hist and populates it with data from the current row of IDataReader.
        /// This assumes that an open reader has already been opened by the caller.  
        /// This factory simply constructs a domain object of type event_notification_hist using the current data on the reader and returns it.
        /// </summary>
        /// <param name="reader">Open reader object.</param>
        /// <returns>object of type event_notification_hist constructed with the open reader data.</returns>
        public event_notification_hist Construct(IDataReader reader)
        {
            // Columns are read by name, so all seven must be present in the result set.
            event_notification_hist event_notification_historyObj = new event_notification_hist();

            //Indexed property - default
            int event_notification_historyOrdinal = reader.GetOrdinal("audit_log_id");
            // GetInt64 requires audit_log_id to be a 64-bit column; an int column would throw
            // InvalidCastException.
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.audit_log_id = reader.GetInt64(event_notification_historyOrdinal);
            }
            
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("event_name");
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.event_name = reader.GetString(event_notification_historyOrdinal);
            }
                        		
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("method_type");
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.method_type = reader.GetString(event_notification_historyOrdinal);
            }
                        		
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("reason");
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.reason = reader.GetString(event_notification_historyOrdinal);
            }
                        		
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("sent_at");
            // A NULL sent_at leaves the property at its default instead of a real time.
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.sent_at = reader.GetDateTime(event_notification_historyOrdinal);
            }
                        		
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("status");
            // GetBoolean requires a bit column; a NULL status leaves the default value.
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.status = reader.GetBoolean(event_notification_historyOrdinal);
            }
                        		
            //Indexed property - default
            event_notification_historyOrdinal = reader.GetOrdinal("subscriber_id");
            if (!reader.IsDBNull(event_notification_historyOrdinal))
            {
                //Set the event_notification_history object's property to the value in the DB.
                event_notification_historyObj.subscriber_id = reader.GetGuid(event_notification_historyOrdinal);
            }
            
        	
            // The reader is left open for the caller.
            return event_notification_historyObj;
        }
    }
}
