/*
 * Fills a new storage_domains object from the current data reader row, reading twelve columns by
 * name: identity and name fields, the owning pool's id and name, type and status enums, and three
 * disk size figures. Each column is read only when it is not NULL, so a NULL leaves the matching
 * field at its initial value. The object is returned even if every column was NULL.
 */
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs storage_domains entity objects using data from a data reader.
    /// </summary>
    internal class Getstorage_domains_By_idFactory : IDomainObjectFactory<storage_domains>
    {
        #region IDomainObjectFactory<storage_domains> Members

        public storage_domains Construct(IDataReader reader)
        {
            storage_domains new_storage_domains = new storage_domains();

            // GetOrdinal resolves each column by name, so the query may return its columns in any
            // order, but a column missing from the result set makes it throw.
            int ordinal_id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal_id))
            {
                new_storage_domains.id = (System.Guid)reader.GetGuid(ordinal_id);
            }
            int ordinal_storage = reader.GetOrdinal("storage");
            if (!reader.IsDBNull(ordinal_storage))
            {
                new_storage_domains.storage = (string)reader.GetString(ordinal_storage);
            }
            int ordinal_storage_name = reader.GetOrdinal("storage_name");
            if (!reader.IsDBNull(ordinal_storage_name))
            {
                new_storage_domains.storage_name = (string)reader.GetString(ordinal_storage_name);
            }
            int ordinal_storage_pool_id = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinal_storage_pool_id))
            {
                // storage_pool_id is read as a Guid, turned into its string form and parsed back,
                // which gives the same Guid value.
                new_storage_domains.storage_pool_id = System.Guid.Parse(reader.GetGuid(ordinal_storage_pool_id).ToString());
            }
            int ordinal_storage_type = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinal_storage_type))
            {
                new_storage_domains.storage_type = (StorageType)reader.GetInt32(ordinal_storage_type);
            }
            int ordinal_storage_pool_name = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(ordinal_storage_pool_name))
            {
                new_storage_domains.storage_pool_name = (string)reader.GetString(ordinal_storage_pool_name);
            }
            int ordinal_storage_domain_type = reader.GetOrdinal("storage_domain_type");
            if (!reader.IsDBNull(ordinal_storage_domain_type))
            {
                new_storage_domains.storage_domain_type = (StorageDomainType)reader.GetInt32(ordinal_storage_domain_type);
            }
            int ordinal_available_disk_size = reader.GetOrdinal("available_disk_size");
            if (!reader.IsDBNull(ordinal_available_disk_size))
            {
                if (!reader.IsDBNull(ordinal_available_disk_size))
                {
                    // The disk size columns are read with GetInt32, so they are expected to arrive
                    // as 32-bit integer values.
                    new_storage_domains.available_disk_size = reader.GetInt32(ordinal_available_disk_size);
                }
            }
            int ordinal_used_disk_size = reader.GetOrdinal("used_disk_size");
            if (!reader.IsDBNull(ordinal_used_disk_size))
            {
                if (!reader.IsDBNull(ordinal_used_disk_size))
                {
                    new_storage_domains.used_disk_size = reader.GetInt32(ordinal_used_disk_size);
                }
            }
            int ordinal_commited_disk_size = reader.GetOrdinal("commited_disk_size");
            if (!reader.IsDBNull(ordinal_commited_disk_size))
            {
                if (!reader.IsDBNull(ordinal_commited_disk_size))
                {
                    // The column is spelled commited_disk_size, but its value goes into the
                    // committed_disk_size property, so renaming either side must keep this
                    // pairing.
                    new_storage_domains.committed_disk_size = (int)reader.GetInt32(ordinal_commited_disk_size);
                }
            }
            int ordinal_status = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal_status))
            {
                if (!reader.IsDBNull(ordinal_status))
                {
                    // The integer is cast to the nullable StorageDomainStatus? before it is
                    // assigned; a NULL column skips this step and leaves status unset.
                    new_storage_domains.status = (StorageDomainStatus?)reader.GetInt32(ordinal_status);
                }
            }
            int ordinal_storage_domain_shared_status = reader.GetOrdinal("storage_domain_shared_status");
            if (!reader.IsDBNull(ordinal_storage_domain_shared_status))
            {
                // storage_domain_shared_status is cast from its integer without a range check, so
                // an unknown number becomes an unnamed enum value.
                new_storage_domains.storage_domain_shared_status = (StorageDomainSharedStatus)reader.GetInt32(ordinal_storage_domain_shared_status);
            }
            return new_storage_domains;
        }

        #endregion
    }
}
