/*
 * Maps the current reader row to a storage_pool_iso_map: storage_pool_id and storage_id are read
 * as Guids, status and owner as integers cast to StorageDomainStatus and StorageDomainOwnerType. A
 * DB null in any column leaves that property at its initial value.
 */
using System.Data;

namespace VdcDAL
{
    internal class Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idFactory : IDomainObjectFactory<storage_pool_iso_map>
    {
        #region IDomainObjectFactory Members

        public storage_pool_iso_map Construct(IDataReader reader)
        {
            storage_pool_iso_map storage_pool_iso_map = new storage_pool_iso_map();

            //Getting values from the IDataReader interface

            int storage_pool_id_ordinal = reader.GetOrdinal("storage_pool_id");
            // Every GetOrdinal call throws if its column is absent from the result set.
            if (!reader.IsDBNull(storage_pool_id_ordinal))
            {
                storage_pool_iso_map.storage_pool_id = reader.GetGuid(storage_pool_id_ordinal);
            }
            int storage_id_ordinal = reader.GetOrdinal("storage_id");
            if (!reader.IsDBNull(storage_id_ordinal))
            {
                storage_pool_iso_map.storage_id = reader.GetGuid(storage_id_ordinal);
            }
            int status_ordinal = reader.GetOrdinal("status");
            if (!reader.IsDBNull(status_ordinal))
            {
                // The cast does not check that the integer names a defined enumeration member;
                // unknown numbers pass through unchanged.
                storage_pool_iso_map.status = (StorageDomainStatus)reader.GetInt32(status_ordinal);
            }
            int owner_ordinal = reader.GetOrdinal("owner");
            if (!reader.IsDBNull(owner_ordinal))
            {
                storage_pool_iso_map.owner = (StorageDomainOwnerType)reader.GetInt32(owner_ordinal);
            }


            return storage_pool_iso_map;
        }

        #endregion
    }
} 
