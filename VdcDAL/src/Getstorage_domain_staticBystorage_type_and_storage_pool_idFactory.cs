/*
 * Reads one storage_domain_static from the reader's current row, filling id, storage,
 * storage_name, storage_domain_type and storage_type by column name. Because lookups go through
 * GetOrdinal, the columns can come in any order, but all five must be present even when their
 * values are NULL, or GetOrdinal throws. NULL values are left out, so those properties keep what
 * the new object started with.
 */
using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for Getstorage_domain_staticBystorage_type_and_storage_pool_id.
    /// </summary>
    internal class Getstorage_domain_staticBystorage_type_and_storage_pool_idFactory : IDomainObjectFactory<storage_domain_static>
    {
        /// <summary>
        /// Constructs an instance of <see cref="storage_domain_static" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of storage_domain_static.</returns>
        public storage_domain_static Construct(IDataReader reader)
        {
            storage_domain_static getstorage_domain_staticBystorage_type_and_storage_pool_id = new storage_domain_static();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                getstorage_domain_staticBystorage_type_and_storage_pool_id.id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("storage");
            if (!reader.IsDBNull(ordinal))
            {
                getstorage_domain_staticBystorage_type_and_storage_pool_id.storage = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("storage_name");
            if (!reader.IsDBNull(ordinal))
            {
                getstorage_domain_staticBystorage_type_and_storage_pool_id.storage_name = reader.GetString(ordinal);
            }
            // Both enum fields come from integer columns cast without a range check. For example,
            // a storage_domain_type of 3 is stored as (StorageDomainType)3 whether or not that
            // member is declared.
            ordinal = reader.GetOrdinal("storage_domain_type");
            if (!reader.IsDBNull(ordinal))
            {
                getstorage_domain_staticBystorage_type_and_storage_pool_id.storage_domain_type = (StorageDomainType)reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinal))
            {
                getstorage_domain_staticBystorage_type_and_storage_pool_id.storage_type = (StorageType)reader.GetInt32(ordinal);
            }
            return getstorage_domain_staticBystorage_type_and_storage_pool_id;
        }
    }
}
