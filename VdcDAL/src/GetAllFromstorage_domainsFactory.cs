/*
 * Builds one storage_domains object from the row the reader is positioned on, mapping identifiers,
 * names, pool, three disk sizes and three enum-coded states. Each column is found by name and
 * copied only when it is not DB null, so a null column leaves that property as a new
 * storage_domains holds it. Construct neither advances nor closes the reader; a caller such as
 * Repository.Find calls it once per row after Read returns true.
 */
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetAllFromstorage_domainsFactory : IDomainObjectFactory<storage_domains>
    {


        #region IDomainObjectFactory<storage_domains> Members

        public storage_domains Construct(IDataReader reader)
        {
            storage_domains retVal = new storage_domains();
            int idColumn = reader.GetOrdinal("id");
            if (!reader.IsDBNull(idColumn))
            {
                // id and storage_pool_id are read with GetGuid, so these columns must hold unique
                // identifiers, not text.
                retVal.id = reader.GetGuid(idColumn);
            }
            int storageColumn = reader.GetOrdinal("storage");
            if (!reader.IsDBNull(storageColumn))
            {
                retVal.storage = reader.GetString(storageColumn);
            }
            int storage_nameColumn = reader.GetOrdinal("storage_name");
            if (!reader.IsDBNull(storage_nameColumn))
            {
                retVal.storage_name = reader.GetString(storage_nameColumn);
            }
            int storage_pool_idColumn = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(storage_pool_idColumn))
            {
                retVal.storage_pool_id = reader.GetGuid(storage_pool_idColumn);
            }
            // The disk sizes are read with GetInt32, so the typed getter must match the column's
            // type or the reader throws.
            int available_disk_sizeColumn = reader.GetOrdinal("available_disk_size");
            if (!reader.IsDBNull(available_disk_sizeColumn) && !reader.IsDBNull(available_disk_sizeColumn))
            {
                retVal.available_disk_size = reader.GetInt32(available_disk_sizeColumn);
            }
            int used_disk_sizeColumn = reader.GetOrdinal("used_disk_size");
            if (!reader.IsDBNull(used_disk_sizeColumn) && !reader.IsDBNull(used_disk_sizeColumn))
            {
                retVal.used_disk_size = reader.GetInt32(used_disk_sizeColumn);
            }
            // The column is spelled commited_disk_size while the property is committed_disk_size;
            // both spellings must stay as they are for the copy to work.
            int commited_disk_sizeColumn = reader.GetOrdinal("commited_disk_size");
            if (!reader.IsDBNull(commited_disk_sizeColumn) && !reader.IsDBNull(commited_disk_sizeColumn))
            {
                retVal.committed_disk_size = reader.GetInt32(commited_disk_sizeColumn);
            }
            int statusColumn = reader.GetOrdinal("status");
            if (!reader.IsDBNull(statusColumn) && !reader.IsDBNull(statusColumn))
            {
                // A C# cast from Int32 to an enum accepts any integer, so a stored value that
                // matches no StorageDomainStatus member still arrives unchanged instead of
                // failing.
                retVal.status = (StorageDomainStatus)reader.GetInt32(statusColumn);
            }
            int storage_pool_nameColumn = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(storage_pool_nameColumn))
            {
                retVal.storage_pool_name = reader.GetString(storage_pool_nameColumn);
            }
            // storage_domain_type, storage_type and storage_domain_shared_status follow the same
            // pattern: an integer column cast to its enum, skipped when null.
            int ColumnstorageDomainType = reader.GetOrdinal("storage_domain_type");
            if (!reader.IsDBNull(ColumnstorageDomainType))
            {
                retVal.storage_domain_type = (StorageDomainType)reader.GetInt32(ColumnstorageDomainType);
            }
            int ColumnstorageType = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ColumnstorageType))
            {
                retVal.storage_type = (StorageType)reader.GetInt32(ColumnstorageType);
            }

            int ColumnstorageDomainSharedStatus = reader.GetOrdinal("storage_domain_shared_status");
            if (!reader.IsDBNull(ColumnstorageDomainSharedStatus))
            {
                retVal.storage_domain_shared_status = (StorageDomainSharedStatus)reader.GetInt32(ColumnstorageDomainSharedStatus);
            }

            return retVal;
        }

        #endregion
    }
}
