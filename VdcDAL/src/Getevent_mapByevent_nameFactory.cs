/*
 * Turns the reader's current row into an event_map by copying the two name columns. A field is
 * left unset when its column is NULL.
 */
using VdcDAL.DbBroker;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace VdcDAL
{
    #region DomainObjectFactory
    internal class Getevent_mapByevent_nameFactory : IDomainObjectFactory<event_map>
    {
        #region Constructor
        public Getevent_mapByevent_nameFactory()
        {
        }
        #endregion
        #region Instance Members
        public event_map Construct(IDataReader reader)
        {
            event_map event_map = new event_map();
            int columnIndex;
            // GetOrdinal finds each column by name, so the result set must contain event_down_name
            // and event_up_name. If a column is missing, GetOrdinal throws rather than leaving the
            // field empty.
            columnIndex = reader.GetOrdinal("event_down_name");
            if (!reader.IsDBNull(columnIndex))
            {
                event_map.event_down_name = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("event_up_name");
            if (!reader.IsDBNull(columnIndex))
            {
                event_map.event_up_name = reader.GetString(columnIndex);
            }
            return event_map;
        }
        #endregion
    }
    #endregion
}
