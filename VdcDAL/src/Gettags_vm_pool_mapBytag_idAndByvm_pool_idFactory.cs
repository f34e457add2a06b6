/*
 * Creates a tags_vm_pool_map from the reader's current row, reading tag_id and vm_pool_id as
 * 32-bit integers.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Gettags_vm_pool_mapBytag_idAndByvm_pool_idFactory : IDomainObjectFactory<tags_vm_pool_map>
    {
        #region IDomainObjectFactory<tags_vm_pool_map> Members
        public tags_vm_pool_map Construct(IDataReader reader)
        {
            tags_vm_pool_map tags_vm_pool_map = new tags_vm_pool_map();
            int itag_id = reader.GetOrdinal("tag_id");
            // Each column is null-checked before GetInt32, which cannot return a null; a null
            // column leaves the property as constructed.
            if (!reader.IsDBNull(itag_id))
            {
                tags_vm_pool_map.tag_id = reader.GetInt32(itag_id);
            }

            int ivm_pool_id = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ivm_pool_id))
            {
                tags_vm_pool_map.vm_pool_id = reader.GetInt32(ivm_pool_id);
            }
            return tags_vm_pool_map;
        }
        #endregion
    }
}
