/*
 * Converts the reader's current row into a new storage_domain_static, reading id, storage,
 * storage_name, storage_type and storage_domain_type by column name. A NULL column is skipped, so
 * that field keeps its initial value. Getstorage_domain_staticByNameFactory derives from this
 * class and reuses the same mapping.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs storage_domain_static entity objects using data from a data reader.
    /// </summary>
    internal class Getstorage_domain_staticByidFactory : IDomainObjectFactory<storage_domain_static>
    {
        #region IDomainObjectFactory<storage_domain_static> Members

        public storage_domain_static Construct(IDataReader reader)
        {
            storage_domain_static new_storage_domain_static = new storage_domain_static();

            // Ordinals are looked up by name on every call, so each row costs one name lookup per
            // column, and a missing column throws.
            int ordinal_id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal_id))
            {
                new_storage_domain_static.id = (System.Guid)reader.GetGuid(ordinal_id);
            }
            int ordinal_storage = reader.GetOrdinal("storage");
            if (!reader.IsDBNull(ordinal_storage))
            {
                new_storage_domain_static.storage = (string)reader.GetString(ordinal_storage);
            }
            int ordinal_storage_name = reader.GetOrdinal("storage_name");
            if (!reader.IsDBNull(ordinal_storage_name))
            {
                new_storage_domain_static.storage_name = (string)reader.GetString(ordinal_storage_name);
            }
            int ordinal_storage_type = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinal_storage_type))
            {
                // Stored integers are cast directly to StorageType here and to StorageDomainType
                // below; C# enum casts do not check that the number names a defined member.
                new_storage_domain_static.storage_type = (StorageType)reader.GetInt32(ordinal_storage_type);
            }
            int ordinal_storage_domain_type = reader.GetOrdinal("storage_domain_type");
            if (!reader.IsDBNull(ordinal_storage_domain_type))
            {
                new_storage_domain_static.storage_domain_type = (StorageDomainType)reader.GetInt32(ordinal_storage_domain_type);
            }
            return new_storage_domain_static;
        }

        #endregion
    }
}
