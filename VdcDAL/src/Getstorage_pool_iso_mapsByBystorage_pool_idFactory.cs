using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="storage_pool_iso_map"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Getstorage_pool_iso_mapsByBystorage_pool_idFactory : IDomainObjectFactory<storage_pool_iso_map>
	{
        #region IDomainObjectCreator<storage_pool_iso_map> Members

        /// <summary>
        /// Constructs a domain object of the type storage_pool_iso_map
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public storage_pool_iso_map Construct(IDataReader reader)
        {
            //Initialize a storage_pool_iso_map domain object:
            storage_pool_iso_map storage_pool_iso_mapObj = new storage_pool_iso_map();
            //storage_id
            int iStorage_id = reader.GetOrdinal("storage_id");
            // NULL columns leave the fields at the values set by the constructor.
            if (!reader.IsDBNull(iStorage_id))
                storage_pool_iso_mapObj.storage_id = reader.GetGuid(iStorage_id);
            //storage_pool_id
            int iStorage_pool_id = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(iStorage_pool_id))
                storage_pool_iso_mapObj.storage_pool_id = reader.GetGuid(iStorage_pool_id);
            //status
            int iStatus = reader.GetOrdinal("status");
            // status and owner are cast from int to their enums, which mirrors the (int) casts
            // used when the mapping is inserted.
            if (!reader.IsDBNull(iStatus))
                storage_pool_iso_mapObj.status = (StorageDomainStatus)reader.GetInt32(iStatus);
            //owner
            int iOwner = reader.GetOrdinal("owner");
            if (!reader.IsDBNull(iOwner))
                storage_pool_iso_mapObj.owner = (StorageDomainOwnerType)reader.GetInt32(iOwner);

            //Return the constructed domain object:
            return storage_pool_iso_mapObj;
        }
        #endregion

	}
}
