/*
 * Builds one storage_pool_iso_map from the current reader row. It reads the storage and pool Guids
 * and casts the integer status and owner columns to StorageDomainStatus and
 * StorageDomainOwnerType. Each column is read by name and skipped when DB null, leaving the new
 * object's initial value.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class Getstorage_pool_iso_mapsBystorage_idFactory : IDomainObjectFactory<storage_pool_iso_map>
	{
		public storage_pool_iso_map Construct(IDataReader reader)
		{
			storage_pool_iso_map getstorage_pool_iso_maps = new storage_pool_iso_map();

			int storage_id_Ordinal = reader.GetOrdinal("storage_id");
			if (!reader.IsDBNull(storage_id_Ordinal))
			{
				getstorage_pool_iso_maps.storage_id = reader.GetGuid(storage_id_Ordinal);
			}
			int storage_pool_id_Ordinal = reader.GetOrdinal("storage_pool_id");
			if (!reader.IsDBNull(storage_pool_id_Ordinal))
			{
				getstorage_pool_iso_maps.storage_pool_id = reader.GetGuid(storage_pool_id_Ordinal);
			}
			// These casts do not check range, so an unknown stored number still becomes an enum
			// value.
			int status_Ordinal = reader.GetOrdinal("status");
			if (!reader.IsDBNull(status_Ordinal))
			{
				getstorage_pool_iso_maps.status = (StorageDomainStatus)reader.GetInt32(status_Ordinal);
			}
			int owner_Ordinal = reader.GetOrdinal("owner");
			if (!reader.IsDBNull(owner_Ordinal))
			{
				getstorage_pool_iso_maps.owner = (StorageDomainOwnerType)reader.GetInt32(owner_Ordinal);
			}

			return getstorage_pool_iso_maps;
		}
	}
	
}
