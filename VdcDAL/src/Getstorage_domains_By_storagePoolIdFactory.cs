/*
 * Builds one storage_domains object from the current reader row. Each column is looked up by name
 * and copied only when it is not DB null, so absent values keep what a new storage_domains starts
 * with. Getstorage_domains_By_imageGroupIdFactory and
 * Getstorage_domains_List_By_storageDomainIdFactory inherit this Construct unchanged, so a column
 * added here must exist in every result set they read, because GetOrdinal throws when a name is
 * missing.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class Getstorage_domains_By_storagePoolIdFactory : IDomainObjectFactory<storage_domains>
	{
		public storage_domains Construct(IDataReader reader)
		{
			storage_domains storage_domains = new storage_domains();

			int id_Ordinal = reader.GetOrdinal("id");
			if (!reader.IsDBNull(id_Ordinal))
			{
				storage_domains.id = reader.GetGuid(id_Ordinal);
			}
			int storage_Ordinal = reader.GetOrdinal("storage");
			if (!reader.IsDBNull(storage_Ordinal))
			{
				storage_domains.storage = reader.GetString(storage_Ordinal);
			}
			int storage_name_Ordinal = reader.GetOrdinal("storage_name");
			if (!reader.IsDBNull(storage_name_Ordinal))
			{
				storage_domains.storage_name = reader.GetString(storage_name_Ordinal);
			}
			int storage_pool_id_Ordinal = reader.GetOrdinal("storage_pool_id");
			if (!reader.IsDBNull(storage_pool_id_Ordinal))
			{
				if(!reader.IsDBNull(storage_pool_id_Ordinal))
				storage_domains.storage_pool_id = reader.GetGuid(storage_pool_id_Ordinal);
			}
			// Disk sizes are read with GetInt32, so these columns must hold 32-bit integers; a
			// wider numeric column type makes the read fail.
			int available_disk_size_Ordinal = reader.GetOrdinal("available_disk_size");
			if (!reader.IsDBNull(available_disk_size_Ordinal))
			{
				if(!reader.IsDBNull(available_disk_size_Ordinal))
				storage_domains.available_disk_size = reader.GetInt32(available_disk_size_Ordinal);
			}
			int used_disk_size_Ordinal = reader.GetOrdinal("used_disk_size");
			if (!reader.IsDBNull(used_disk_size_Ordinal))
			{
				if(!reader.IsDBNull(used_disk_size_Ordinal))
				storage_domains.used_disk_size = reader.GetInt32(used_disk_size_Ordinal);
			}
			// The column is spelled commited_disk_size while the property is committed_disk_size;
			// renaming either side without the other breaks this mapping.
			int commited_disk_size_Ordinal = reader.GetOrdinal("commited_disk_size");
			if (!reader.IsDBNull(commited_disk_size_Ordinal))
			{
				if(!reader.IsDBNull(commited_disk_size_Ordinal))
				storage_domains.committed_disk_size = reader.GetInt32(commited_disk_size_Ordinal);
			}
			// Status, storage_domain_type, storage_type and storage_domain_shared_status are
			// stored as integers and cast straight to their enums without a range check.
			int status_Ordinal = reader.GetOrdinal("status");
			if (!reader.IsDBNull(status_Ordinal))
			{
				if(!reader.IsDBNull(status_Ordinal))
				storage_domains.status = (StorageDomainStatus)reader.GetInt32(status_Ordinal);
			}
			int storage_pool_name_Ordinal = reader.GetOrdinal("storage_pool_name");
			if (!reader.IsDBNull(storage_pool_name_Ordinal))
			{
				storage_domains.storage_pool_name = reader.GetString(storage_pool_name_Ordinal);
			}
			int storage_domain_type_Ordinal = reader.GetOrdinal("storage_domain_type");
			if (!reader.IsDBNull(storage_domain_type_Ordinal))
			{
				storage_domains.storage_domain_type = (StorageDomainType)reader.GetInt32(storage_domain_type_Ordinal);
			}
			int storage_type_Ordinal = reader.GetOrdinal("storage_type");
			if (!reader.IsDBNull(storage_type_Ordinal))
			{
				storage_domains.storage_type = (StorageType)reader.GetInt32(storage_type_Ordinal);
			}
			int storage_domain_shared_status_Ordinal = reader.GetOrdinal("storage_domain_shared_status");
			if (!reader.IsDBNull(storage_domain_shared_status_Ordinal))
			{
				storage_domains.storage_domain_shared_status = (StorageDomainSharedStatus)reader.GetInt32(storage_domain_shared_status_Ordinal);
			}

			return storage_domains;
		}
	}
	
}
