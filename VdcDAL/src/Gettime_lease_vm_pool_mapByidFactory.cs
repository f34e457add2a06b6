/*
 * Builds a time_lease_vm_pool_map from the current reader row, copying end_time, id, start_time,
 * type and vm_pool_id, each only when its column is not DBNull.
 */
using System.Data;

namespace VdcDAL
{
    internal class Gettime_lease_vm_pool_mapByidFactory : IDomainObjectFactory<time_lease_vm_pool_map>
    {
        public time_lease_vm_pool_map Construct(IDataReader reader)
        {
            time_lease_vm_pool_map time_lease_vm_pool_map = new time_lease_vm_pool_map();
            int ord = reader.GetOrdinal("end_time");
            if (!reader.IsDBNull(ord))
            {
                // Times are stored exactly as GetDateTime returns them; no time-zone conversion
                // happens here.
                time_lease_vm_pool_map.end_time = reader.GetDateTime(ord);
            }
            int ord2 = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ord2))
            {
                time_lease_vm_pool_map.id = reader.GetGuid(ord2);
            }
            int ord3 = reader.GetOrdinal("start_time");
            if (!reader.IsDBNull(ord3))
            {
                time_lease_vm_pool_map.start_time = reader.GetDateTime(ord3);
            }
            int ord4 = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ord4))
            {
                // type is kept as a plain integer with no enum cast, so any value from the
                // database is stored.
                time_lease_vm_pool_map.type = reader.GetInt32(ord4);
            }
            int ord5 = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ord5))
            {
                time_lease_vm_pool_map.vm_pool_id = reader.GetInt32(ord5);
            }
            return time_lease_vm_pool_map;
        }
    }
}
