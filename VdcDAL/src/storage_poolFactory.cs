/*
 * Maps the current reader row of a storage pool query into a storage_pool object.
 * Getstorage_poolsByTypeFactory and Getstorage_poolByNameFactory read the same eight columns the
 * same way, and Getstorage_poolsByStorageDomainIdFactory inherits the first unchanged. A change to
 * column handling must therefore be made in both Construct methods to keep their results alike.
 */
using System.Data;

using System;
using System.Text;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region Getstorage_poolsByTypeFactory
    internal class Getstorage_poolsByTypeFactory : IDomainObjectFactory<storage_pool>
    {
        public storage_pool Construct(IDataReader reader)
        {
            storage_pool storage_pool = new storage_pool();
            // Each column is fetched by name and copied only when it is not NULL, leaving the
            // property at its initial value otherwise; a column missing from the result set makes
            // GetOrdinal throw.
            int description = reader.GetOrdinal("description");
            if (!reader.IsDBNull(description))
                storage_pool.description = reader.GetString(description);
            int id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(id))
                storage_pool.id = reader.GetGuid(id);
            int name = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name))
                storage_pool.name = reader.GetString(name);
            int storage_pool_type = reader.GetOrdinal("storage_pool_type");
            // storage_pool_type and status are stored as integers and cast to StorageType and
            // StoragePoolStatus without checking that the number is a defined member.
            if (!reader.IsDBNull(storage_pool_type))
                storage_pool.storage_pool_type = (StorageType) reader.GetInt32(storage_pool_type);
            int status = reader.GetOrdinal("status");
            if (!reader.IsDBNull(status))
                storage_pool.status = (StoragePoolStatus) reader.GetInt32(status);
            int master_domain_version = reader.GetOrdinal("master_domain_version");
            if (!reader.IsDBNull(master_domain_version))
                storage_pool.master_domain_version = reader.GetInt32(master_domain_version);
            int spm_vds_id = reader.GetOrdinal("spm_vds_id");
            if (!reader.IsDBNull(spm_vds_id))
                storage_pool.spm_vds_id = reader.GetInt32(spm_vds_id);
            int compatibility_version = reader.GetOrdinal("compatibility_version");
            // compatibility_version is stored as text and parsed by the Version constructor, so
            // "2.2" becomes major 2, minor 2. Text that is not a dotted version makes the
            // constructor throw, and the whole row fails.
            if (!reader.IsDBNull(compatibility_version))
                storage_pool.compatibility_version = new Version(reader.GetString(compatibility_version));
            return storage_pool;
        }
    #endregion
    }

    #region Getstorage_poolsByStorageDomainIdFactory
    /// <summary>
    /// Inherits Construct unchanged, so rows from the by-storage-domain query are built exactly as
    /// Getstorage_poolsByTypeFactory builds them.
    /// </summary>
    internal class Getstorage_poolsByStorageDomainIdFactory : Getstorage_poolsByTypeFactory
    {
    }
    #endregion

    #region Getstorage_poolByNameFactory
    internal class Getstorage_poolByNameFactory : IDomainObjectFactory<storage_pool>
    {
        /// <summary>
        /// Reads the same columns with the same NULL checks, casts and version parsing as
        /// Getstorage_poolsByTypeFactory.Construct.
        /// </summary>
        public storage_pool Construct(IDataReader reader)
        {
            storage_pool storage_pool = new storage_pool();
            int description = reader.GetOrdinal("description");
            if (!reader.IsDBNull(description))
                storage_pool.description = reader.GetString(description);
            int id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(id))
                storage_pool.id = reader.GetGuid(id);
            int name = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name))
                storage_pool.name = reader.GetString(name);
            int storage_pool_type = reader.GetOrdinal("storage_pool_type");
            if (!reader.IsDBNull(storage_pool_type))
                storage_pool.storage_pool_type = (StorageType)reader.GetInt32(storage_pool_type);
            int status = reader.GetOrdinal("status");
            if (!reader.IsDBNull(status))
                storage_pool.status = (StoragePoolStatus)reader.GetInt32(status);
            int master_domain_version = reader.GetOrdinal("master_domain_version");
            if (!reader.IsDBNull(master_domain_version))
                storage_pool.master_domain_version = reader.GetInt32(master_domain_version);
            int spm_vds_id = reader.GetOrdinal("spm_vds_id");
            if (!reader.IsDBNull(spm_vds_id))
                storage_pool.spm_vds_id = reader.GetInt32(spm_vds_id);
            int compatibility_version = reader.GetOrdinal("compatibility_version");
            if (!reader.IsDBNull(compatibility_version))
                storage_pool.compatibility_version = new Version(reader.GetString(compatibility_version));

            return storage_pool;

        }
    #endregion
    }
}
