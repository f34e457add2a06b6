/*
 * Turns the current reader row into a tags_vm_pool_map by copying tag_id and vm_pool_id as Int32
 * values, leaving either at its initial value when the column is NULL.
 */
using System.Data;

using VdcDAL.DbBroker.Generic;
using VdcDAL;


namespace VdcDAL
{
    internal class GetVmPoolTagsByAdElementIdFactory : IDomainObjectFactory<tags_vm_pool_map>
    {
    
   
        public tags_vm_pool_map Construct(IDataReader reader)
        {
            tags_vm_pool_map tags_vm_pool_map = new tags_vm_pool_map();
            int columnName = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(columnName))
                tags_vm_pool_map.tag_id = reader.GetInt32(columnName);
			
            int assigned = reader.GetOrdinal("vm_pool_id");
		    if (!reader.IsDBNull(assigned))
		        tags_vm_pool_map.vm_pool_id = reader.GetInt32(assigned);
		
            return tags_vm_pool_map;
        }
    }

}
