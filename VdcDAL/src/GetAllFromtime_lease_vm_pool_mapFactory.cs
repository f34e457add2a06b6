/*
 * Turns the current row of a data reader into one time_lease_vm_pool_map entity, copying each
 * column found by name only when it is not DB null.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetAllFromtime_lease_vm_pool_map stored procedure's cursor
    /// </summary>
    internal class GetAllFromtime_lease_vm_pool_mapFactory : IDomainObjectFactory<time_lease_vm_pool_map>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public time_lease_vm_pool_map Construct(IDataReader reader)
        {
            time_lease_vm_pool_map businessEntity = new time_lease_vm_pool_map();
            int ordinal;

            ordinal = reader.GetOrdinal("end_time");
            if (!reader.IsDBNull(ordinal))
            {
                // A null end_time skips this assignment, leaving end_time as a new
                // time_lease_vm_pool_map sets it.
                businessEntity.end_time = reader.GetDateTime(ordinal);
            }


            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.id = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("start_time");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.start_time = reader.GetDateTime(ordinal);
            }


            ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal))
            {
                // type stays a plain integer here, unlike the tags factory, which casts its type
                // column to TagsType.
                businessEntity.type = reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinal))
            {
                // GetInt32 expects a 32-bit integer column for vm_pool_id.
                businessEntity.vm_pool_id = reader.GetInt32(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetAllFromtime_lease_vm_pool_mapFactory
}
