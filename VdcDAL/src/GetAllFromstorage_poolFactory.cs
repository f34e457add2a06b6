/*
 * Turns one data reader row into a storage_pool. It looks up each column by name and copies the
 * value only when it is not DB null, so a null column leaves the new object's default in place.
 * Integer columns become StorageType and StoragePoolStatus by cast, and the version text is parsed
 * into a Version.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class GetAllFromstorage_poolFactory : IDomainObjectFactory<storage_pool>
    {
        public storage_pool Construct(IDataReader reader)
        {
            storage_pool storage_pool = new storage_pool();
            int descriptionOrdinal = reader.GetOrdinal("description");
            // Every column named here must appear in the result set, because GetOrdinal has no
            // ordinal to return for a missing name and the mapping fails there.
            if (!reader.IsDBNull(descriptionOrdinal))
            {
                storage_pool.description = reader.GetString(descriptionOrdinal);
            }
            int idOrdinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(idOrdinal))
            {
                storage_pool.id = reader.GetGuid(idOrdinal);
            }
            int nameOrdinal = reader.GetOrdinal("name");
            if (!reader.IsDBNull(nameOrdinal))
            {
                storage_pool.name = reader.GetString(nameOrdinal);
            }
            int storage_pool_typeOrdinal = reader.GetOrdinal("storage_pool_type");
            if (!reader.IsDBNull(storage_pool_typeOrdinal))
            {
                // The cast does not check that the integer is a defined StorageType member, so an
                // unknown number becomes an enum value with no name.
                storage_pool.storage_pool_type = (StorageType)reader.GetInt32(storage_pool_typeOrdinal);
            }
            int statusOrdinal = reader.GetOrdinal("status");
            if (!reader.IsDBNull(statusOrdinal))
            {
                storage_pool.status = (StoragePoolStatus)reader.GetInt32(statusOrdinal);
            }
            int master_domain_versionOrdinal = reader.GetOrdinal("master_domain_version");
            if (!reader.IsDBNull(master_domain_versionOrdinal))
            {
                storage_pool.master_domain_version = reader.GetInt32(master_domain_versionOrdinal);
            }
            int spm_vds_idOrdinal = reader.GetOrdinal("spm_vds_id");
            if (!reader.IsDBNull(spm_vds_idOrdinal))
            {
                storage_pool.spm_vds_id = reader.GetInt32(spm_vds_idOrdinal);
            }
            int compatibility_versionOrdinal = reader.GetOrdinal("compatibility_version");
            if (!reader.IsDBNull(compatibility_versionOrdinal))
            {
                // Version parses text such as "2.2" into major 2 and minor 2. Text that is not in
                // dotted-number form makes the constructor throw, which ends the mapping of the
                // whole row.
                storage_pool.compatibility_version = new Version(reader.GetString(compatibility_versionOrdinal));
            }
            return storage_pool;
        }
    }
}
