/*
 * Fills one time_lease_vm_pool_map from the reader's current row, reading end_time, id,
 * start_time, type and vm_pool_id by column name. A NULL column is skipped, leaving that property
 * as the new object set it. Each non-NULL value must already have the type its getter asks for,
 * because IDataRecord's GetDateTime, GetGuid and GetInt32 perform no conversion.
 */
using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetAllGroupsFromtime_lease_vm_pool_map.
    /// </summary>
    internal class GetAllGroupsFromtime_lease_vm_pool_mapFactory : IDomainObjectFactory<time_lease_vm_pool_map>
    {
        /// <summary>
        /// Constructs an instance of <see cref="time_lease_vm_pool_map" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of time_lease_vm_pool_map.</returns>
        public time_lease_vm_pool_map Construct(IDataReader reader)
        {
            time_lease_vm_pool_map getAllGroupsFromtime_lease_vm_pool_map = new time_lease_vm_pool_map();

            int ordinal = 0;

            // start_time and end_time are read independently, so nothing here checks that end_time
            // falls after start_time.
            ordinal = reader.GetOrdinal("end_time");
            if (!reader.IsDBNull(ordinal))
            {
                getAllGroupsFromtime_lease_vm_pool_map.end_time = reader.GetDateTime(ordinal);
            }
            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                getAllGroupsFromtime_lease_vm_pool_map.id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("start_time");
            if (!reader.IsDBNull(ordinal))
            {
                getAllGroupsFromtime_lease_vm_pool_map.start_time = reader.GetDateTime(ordinal);
            }
            ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal))
            {
                // type is kept as a plain integer and is not cast to an enum.
                getAllGroupsFromtime_lease_vm_pool_map.type = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinal))
            {
                getAllGroupsFromtime_lease_vm_pool_map.vm_pool_id = reader.GetInt32(ordinal);
            }
            return getAllGroupsFromtime_lease_vm_pool_map;
        }
    }
}
