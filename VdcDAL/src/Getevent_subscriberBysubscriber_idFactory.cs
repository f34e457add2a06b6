using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Provides support for converting an <see cref="IDataReader" />
	/// row instance to an <see cref="event_subscriber" />
	/// business entity object.
	/// </summary>
	internal class Getevent_subscriberBysubscriber_idFactory : IDomainObjectFactory<event_subscriber>
	{
        /// <summary>
        /// Constructs a instance of type <see cref="event_subscriber" />
        /// based on the currently selected result row of a given <see cref="IDataReader" />.
        /// </summary>
        /// <param name="reader">A reader whose currently selected row should be used to construct a <see cref="event_subscriber" />.</param>
        /// <returns>
        /// A <see cref="event_subscriber" />.
        /// </returns>
		#region IDomainObjectFactory Members
        public event_subscriber Construct(IDataReader reader)
		{
			// Each column is copied only when it is not DBNull; a NULL leaves the property at the
			// value a new instance starts with.
			event_subscriber event_subscriber = new event_subscriber();

            Int32 ordinalEvent_up_name = reader.GetOrdinal("event_up_name");
            if (!reader.IsDBNull(ordinalEvent_up_name)) 
			{ 
                event_subscriber.event_up_name = reader.GetString(ordinalEvent_up_name);
            }

            // method_id must be an int column, because GetInt32 does not convert other numeric
            // types.
            Int32 ordinalMethod_id = reader.GetOrdinal("method_id");
            if (!reader.IsDBNull(ordinalMethod_id)) 
			{ 
                event_subscriber.method_id = reader.GetInt32(ordinalMethod_id);
            }

            Int32 ordinalMethod_address = reader.GetOrdinal("method_address");
            if (!reader.IsDBNull(ordinalMethod_address)) 
			{ 
                event_subscriber.method_address = reader.GetString(ordinalMethod_address);
            }

            // subscriber_id must come back as a uniqueidentifier for GetGuid to succeed.
            Int32 ordinalSubscriber_id = reader.GetOrdinal("subscriber_id");
            if (!reader.IsDBNull(ordinalSubscriber_id)) 
			{ 
                event_subscriber.subscriber_id = reader.GetGuid(ordinalSubscriber_id);
            }

            Int32 ordinalTag_name = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(ordinalTag_name)) 
			{ 
                event_subscriber.tag_name = reader.GetString(ordinalTag_name);
            }

			return event_subscriber;
		}
		#endregion
	}
}
