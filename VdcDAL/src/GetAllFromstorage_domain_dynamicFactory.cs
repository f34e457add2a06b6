/*
 * Reads one reader row into a storage_domain_dynamic object, with id as a Guid and
 * available_disk_size and used_disk_size as 32-bit integers.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromstorage_domain_dynamicFactory : IDomainObjectFactory<storage_domain_dynamic>
    {
        #region IDomainObjectFactory<storage_domain_dynamic> Members
        public storage_domain_dynamic Construct(IDataReader reader)
        {
            storage_domain_dynamic storage_domain_dynamic = new storage_domain_dynamic();
            int iavailable_disk_size = reader.GetOrdinal("available_disk_size");
            // A column that is DB null is skipped, so the matching property keeps the value the
            // new object started with.
            if (!reader.IsDBNull(iavailable_disk_size))
            {
                if (!reader.IsDBNull(iavailable_disk_size))
                {
                    storage_domain_dynamic.available_disk_size = reader.GetInt32(iavailable_disk_size);
                }
            }
            int iid = reader.GetOrdinal("id");
            if (!reader.IsDBNull(iid))
            {
                storage_domain_dynamic.id = reader.GetGuid(iid);
            }

            // used_disk_size gets the same null check and Int32 read as available_disk_size above.
            int iused_disk_size = reader.GetOrdinal("used_disk_size");
            if (!reader.IsDBNull(iused_disk_size))
            {
                if (!reader.IsDBNull(iused_disk_size))
                {
                    storage_domain_dynamic.used_disk_size = reader.GetInt32(iused_disk_size);
                }
            }
            return storage_domain_dynamic;
        }
        #endregion
    }
}
