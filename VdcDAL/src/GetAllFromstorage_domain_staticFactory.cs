/*
 * Turns the current row of a data reader into a storage_domain_static, copying five columns by
 * name. Each column is read only when it is not DB null, so a null column leaves that property at
 * the value the new object starts with.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetAllFromstorage_domain_staticFactory : IDomainObjectFactory<storage_domain_static>
    {
        #region IDomainObjectFactory Members

        public storage_domain_static Construct(IDataReader reader)
        {
            storage_domain_static storage_domain_static = new storage_domain_static();

            //Getting values from the IDataReader interface
            
        int id_ordinal = reader.GetOrdinal("id");
        if (!reader.IsDBNull(id_ordinal))
        {
            storage_domain_static.id = reader.GetGuid(id_ordinal);
        }
        // GetOrdinal finds a column by name and throws if the result set lacks it, so every listed
        // column must be present even when its value is null.
        int storage_ordinal = reader.GetOrdinal("storage");
        if (!reader.IsDBNull(storage_ordinal))
        {
            storage_domain_static.storage = reader.GetString(storage_ordinal);
        }
        int storage_name_ordinal = reader.GetOrdinal("storage_name");
        if (!reader.IsDBNull(storage_name_ordinal))
        {
            storage_domain_static.storage_name = reader.GetString(storage_name_ordinal);
        }
        int storage_type_ordinal = reader.GetOrdinal("storage_type");
        if (!reader.IsDBNull(storage_type_ordinal))
        {
            // The stored integer is cast straight to StorageType without checking that it names a
            // defined member; an unknown number still yields an enum value.
            storage_domain_static.storage_type = (StorageType)reader.GetInt32(storage_type_ordinal);
        }
        int storage_domain_type_ordinal = reader.GetOrdinal("storage_domain_type");
        if (!reader.IsDBNull(storage_domain_type_ordinal))
        {
            storage_domain_static.storage_domain_type = (StorageDomainType)reader.GetInt32(storage_domain_type_ordinal);
        }
 

            return storage_domain_static;
        }

        #endregion
    }
} 
