/*
 * Turns the current row of a data reader into a new storage_pool_iso_map, copying four columns by
 * name and leaving a field at its initial value whenever its column holds NULL.
 */
using System;
using System.Linq;
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs storage_pool_iso_map entity objects using data from a data reader.
    /// </summary>
    internal class GetAllFromstorage_pool_iso_mapFactory : IDomainObjectFactory<storage_pool_iso_map>
    {
        #region IDomainObjectFactory<storage_pool_iso_map> Members

        public storage_pool_iso_map Construct(IDataReader reader)
        {
            storage_pool_iso_map new_storage_pool_iso_map = new storage_pool_iso_map();

            // GetOrdinal finds the column by name, so column order in the result set does not
            // matter, but a result set with no storage_id column makes it throw.
            int ordinal_storage_id = reader.GetOrdinal("storage_id");
            if (!reader.IsDBNull(ordinal_storage_id))
            {
                new_storage_pool_iso_map.storage_id = (System.Guid)reader.GetGuid(ordinal_storage_id);
            }
            int ordinal_storage_pool_id = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinal_storage_pool_id))
            {
                // The Guid read from the column is formatted as text and parsed back, which yields
                // the same Guid value.
                new_storage_pool_iso_map.storage_pool_id = System.Guid.Parse(reader.GetGuid(ordinal_storage_pool_id).ToString());
            }
            int ordinal_status = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal_status))
            {
                if (!reader.IsDBNull(ordinal_status))
                {
                    // The stored integer is cast straight to StorageDomainStatus; a C# enum cast
                    // does not check that the number names a defined member.
                    new_storage_pool_iso_map.status = (StorageDomainStatus)reader.GetInt32(ordinal_status);
                }
            }
            int ordinal_owner = reader.GetOrdinal("owner");
            if (!reader.IsDBNull(ordinal_owner))
            {
                if (!reader.IsDBNull(ordinal_owner))
                {
                    // The same unchecked integer-to-enum cast is applied here, into
                    // StorageDomainOwnerType.
                    new_storage_pool_iso_map.owner = (StorageDomainOwnerType)reader.GetInt32(ordinal_owner);
                }
            }
            return new_storage_pool_iso_map;
        }

        #endregion
    }
}
