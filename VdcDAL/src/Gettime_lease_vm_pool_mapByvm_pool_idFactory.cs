/*
 * Maps one reader row onto a time_lease_vm_pool_map, reading end_time and start_time as DateTime,
 * id as a Guid, and type and vm_pool_id as 32-bit integers.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Gettime_lease_vm_pool_mapByvm_pool_idFactory : IDomainObjectFactory<time_lease_vm_pool_map>
    {
        #region IDomainObjectFactory<time_lease_vm_pool_map> Members
        /// <summary>
        /// Columns are looked up by name, so their order in the result does not matter, but each of
        /// the five names must be present.
        /// </summary>
        public time_lease_vm_pool_map Construct(IDataReader reader)
        {
            time_lease_vm_pool_map time_lease_vm_pool_map = new time_lease_vm_pool_map();
            int iend_time = reader.GetOrdinal("end_time");
            // A DB null end or start time is skipped and leaves the property at its initial value.
            if (!reader.IsDBNull(iend_time))
            {
                time_lease_vm_pool_map.end_time = reader.GetDateTime(iend_time);
            }

            int iid = reader.GetOrdinal("id");
            if (!reader.IsDBNull(iid))
            {
                time_lease_vm_pool_map.id = reader.GetGuid(iid);
            }

            int istart_time = reader.GetOrdinal("start_time");
            if (!reader.IsDBNull(istart_time))
            {
                time_lease_vm_pool_map.start_time = reader.GetDateTime(istart_time);
            }

            int itype = reader.GetOrdinal("type");
            if (!reader.IsDBNull(itype))
            {
                time_lease_vm_pool_map.type = reader.GetInt32(itype);
            }

            int ivm_pool_id = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ivm_pool_id))
            {
                time_lease_vm_pool_map.vm_pool_id = reader.GetInt32(ivm_pool_id);
            }
            return time_lease_vm_pool_map;
        }
        #endregion
    }
}
