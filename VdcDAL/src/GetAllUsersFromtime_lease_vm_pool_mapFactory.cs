/*
 * Maps the data reader's current row onto a new time_lease_vm_pool_map, filling end_time, id,
 * start_time, type and vm_pool_id from columns of those names. Each value is read only when its
 * column is not NULL, so NULL columns keep the object's initial values.
 */
using System;
using System.Linq;
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs time_lease_vm_pool_map entity objects using data from a data reader.
    /// </summary>
    internal class GetAllUsersFromtime_lease_vm_pool_mapFactory : IDomainObjectFactory<time_lease_vm_pool_map>
    {
        #region IDomainObjectFactory<time_lease_vm_pool_map> Members

        public time_lease_vm_pool_map Construct(IDataReader reader)
        {
            time_lease_vm_pool_map new_time_lease_vm_pool_map = new time_lease_vm_pool_map();

            // The two time columns are copied as DateTime values exactly as the reader returns
            // them, with no time-zone conversion here.
            int ordinal_end_time = reader.GetOrdinal("end_time");
            if (!reader.IsDBNull(ordinal_end_time))
            {
                new_time_lease_vm_pool_map.end_time = (System.DateTime)reader.GetDateTime(ordinal_end_time);
            }
            int ordinal_id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal_id))
            {
                new_time_lease_vm_pool_map.id = (System.Guid)reader.GetGuid(ordinal_id);
            }
            int ordinal_start_time = reader.GetOrdinal("start_time");
            if (!reader.IsDBNull(ordinal_start_time))
            {
                new_time_lease_vm_pool_map.start_time = (System.DateTime)reader.GetDateTime(ordinal_start_time);
            }
            int ordinal_type = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal_type))
            {
                // type is kept as a plain int here; it is not cast to an enum.
                new_time_lease_vm_pool_map.type = (int)reader.GetInt32(ordinal_type);
            }
            int ordinal_vm_pool_id = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinal_vm_pool_id))
            {
                new_time_lease_vm_pool_map.vm_pool_id = (int)reader.GetInt32(ordinal_vm_pool_id);
            }
            return new_time_lease_vm_pool_map;
        }

        #endregion
    }
}
