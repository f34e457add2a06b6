/*
 * Maps a reader row to an event_map with its two integer columns, event_up_id and event_down_id.
 * Each is copied only when the column is not DB null; otherwise it stays at the object's default.
 */
using System.Data;
using System.Data.Common;
namespace VdcDAL
{
    internal class Getevent_mapByevent_idFactory : IDomainObjectFactory<event_map>
    {
        public event_map Construct(IDataReader reader)
        {
            event_map event_map = new event_map();
            int event_up_idOrdinal = reader.GetOrdinal("event_up_id");
            if (!reader.IsDBNull(event_up_idOrdinal))
            {
                event_map.event_up_id = reader.GetInt32(event_up_idOrdinal);
            }
            int event_down_idOrdinal = reader.GetOrdinal("event_down_id");
            if (!reader.IsDBNull(event_down_idOrdinal))
            {
                event_map.event_down_id = reader.GetInt32(event_down_idOrdinal);
            }
            return event_map;
        }
    }
}
