/*
 * Turns the current reader row into a new storage_pool object, copying eight columns by name. Any
 * column that is database null is skipped, so that property keeps its default. Integer codes are
 * cast to the StorageType and StoragePoolStatus enums, and the compatibility version text is
 * parsed into a System.Version.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Factory for constructing domain object/collection: 'storage_pool' .
    /// </summary>
    internal class Getstorage_poolByidFactory : IDomainObjectFactory<storage_pool>
    {
        /// <summary>
        /// Never advances the reader, so the caller must already have it on a row. GetOrdinal
        /// throws if any of the eight column names is absent.
        /// </summary>
        public storage_pool Construct(IDataReader reader)
        {
            storage_pool storage_pool = new storage_pool();
    
            int id_index = reader.GetOrdinal("id");
            if (!reader.IsDBNull(id_index))
            {
                storage_pool.id = reader.GetGuid(id_index);
            }

            int description_index = reader.GetOrdinal("description");
            if (!reader.IsDBNull(description_index))
            {
                storage_pool.description = reader.GetString(description_index);
            }

            int name_index = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name_index))
            {
                storage_pool.name = reader.GetString(name_index);
            }

            int storage_pool_type_index = reader.GetOrdinal("storage_pool_type");
            if (!reader.IsDBNull(storage_pool_type_index))
            {
                // An integer with no named StorageType member is still cast without error, because
                // C# enums allow this. The same holds for the status cast below.
                storage_pool.storage_pool_type = (StorageType)reader.GetInt32(storage_pool_type_index);
            }

            int status_index = reader.GetOrdinal("status");
            if (!reader.IsDBNull(status_index))
            {
                storage_pool.status = (StoragePoolStatus)reader.GetInt32(status_index);
            }

            int master_domain_version_index = reader.GetOrdinal("master_domain_version");
            if (!reader.IsDBNull(master_domain_version_index))
            {
                storage_pool.master_domain_version = reader.GetInt32(master_domain_version_index);
            }

            int spm_vds_id_index = reader.GetOrdinal("spm_vds_id");
            if (!reader.IsDBNull(spm_vds_id_index))
            {
                // spm_vds_id is read with GetInt32, so the column must hold a 32-bit integer or
                // the read fails.
                storage_pool.spm_vds_id = reader.GetInt32(spm_vds_id_index);
            }

            int compatibility_version_index = reader.GetOrdinal("compatibility_version");
            if (!reader.IsDBNull(compatibility_version_index))
            {
                // The Version constructor parses the text, so "2.2" gives Major 2 and Minor 2.
                // Text with fewer than two parts or with non-numeric parts throws here instead of
                // being skipped.
                storage_pool.compatibility_version = new System.Version(reader.GetString(compatibility_version_index));
            }
            return storage_pool;
        }
    }
}
