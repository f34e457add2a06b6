/*
 * Builds an event_map object from one data-reader row, reading the event_down_name and
 * event_up_name string columns by name. A NULL in either column leaves that property at its
 * default rather than failing.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    //----------------------- event_mapRepository ----------------------------------

    internal class GetAllFromevent_mapFactory : IDomainObjectFactory<event_map>
    {
        public event_map Construct(IDataReader reader)
        {
            event_map event_map_var = new event_map();
            int ordinal0 = reader.GetOrdinal("event_down_name");
            if (!reader.IsDBNull(ordinal0))
            {
                event_map_var.event_down_name = reader.GetString(ordinal0);
            }
            int ordinal1 = reader.GetOrdinal("event_up_name");
            if (!reader.IsDBNull(ordinal1))
            {
                event_map_var.event_up_name = reader.GetString(ordinal1);
            }
            return event_map_var;
        }
    }

}
