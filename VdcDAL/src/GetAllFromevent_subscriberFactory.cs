using System.Data;
using System.Text;

namespace VdcDAL
{
    /// <summary>
    /// Template code provides simple factory for creating concrete domain data objects.
    /// Move data from the open reader into the properties of the constructed 
    /// data object.
    /// </summary>
    internal class GetAllFromevent_subscriberFactory : IDomainObjectFactory<event_subscriber>
    {
        /// <summary>
        /// Instantiates a object of type event_subscriber and populates it with data from the current row of IDataReader.
        /// This assumes that an open reader has already been opened by the caller.  
        /// This factory simply constructs a domain object of type event_subscriber using the current data on the reader and returns it.
        /// </summary>
        /// <param name="reader">Open reader object.</param>
        /// <returns>object of type event_subscriber constructed with the open reader data.</returns>
        public event_subscriber Construct(IDataReader reader)
        {
            // Each column is looked up by name; if one of the five names is missing from the
            // result set, GetOrdinal throws.
            event_subscriber event_subscriberObj = new event_subscriber();

            //Indexed property - default
            int event_subscriberOrdinal = reader.GetOrdinal("event_up_name");
            // A NULL column leaves the property untouched, so a NULL value and the default value
            // cannot be told apart afterwards.
            if (!reader.IsDBNull(event_subscriberOrdinal))
            {
                //Set the event_subscriber object's property to the value in the DB.
                event_subscriberObj.event_up_name = reader.GetString(event_subscriberOrdinal);
            }
                        		
            //Indexed property - default
            event_subscriberOrdinal = reader.GetOrdinal("method_id");
            // GetInt32 requires the column to be a 32-bit integer in the database; a wider type
            // throws InvalidCastException.
            if (!reader.IsDBNull(event_subscriberOrdinal))
            {
                //Set the event_subscriber object's property to the value in the DB.
                event_subscriberObj.method_id = reader.GetInt32(event_subscriberOrdinal);
            }
                        		
            //Indexed property - default
            event_subscriberOrdinal = reader.GetOrdinal("method_address");
            if (!reader.IsDBNull(event_subscriberOrdinal))
            {
                //Set the event_subscriber object's property to the value in the DB.
                event_subscriberObj.method_address = reader.GetString(event_subscriberOrdinal);
            }
                        		
            //Indexed property - default
            event_subscriberOrdinal = reader.GetOrdinal("subscriber_id");
            // A NULL subscriber_id leaves Guid.Empty in the object.
            if (!reader.IsDBNull(event_subscriberOrdinal))
            {
                //Set the event_subscriber object's property to the value in the DB.
                event_subscriberObj.subscriber_id = reader.GetGuid(event_subscriberOrdinal);
            }
                        		
            //Indexed property - default
            event_subscriberOrdinal = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(event_subscriberOrdinal))
            {
                //Set the event_subscriber object's property to the value in the DB.
                event_subscriberObj.tag_name = reader.GetString(event_subscriberOrdinal);
            }
                        
        	
            // The reader stays open for the caller's next Read.
            return event_subscriberObj;
        }
    }
}
