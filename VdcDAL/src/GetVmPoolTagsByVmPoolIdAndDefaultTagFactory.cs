/*
 * Builds one tags_vm_pool_map from the current reader row, copying the integer tag_id and
 * vm_pool_id columns by name; a DB null column is skipped and leaves the field's initial value.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class GetVmPoolTagsByVmPoolIdAndDefaultTagFactory : IDomainObjectFactory<tags_vm_pool_map>
	{
		public tags_vm_pool_map Construct(IDataReader reader)
		{
			tags_vm_pool_map gettags_vm_pool_map = new tags_vm_pool_map();

			int tag_id_Ordinal = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(tag_id_Ordinal))
			{
				gettags_vm_pool_map.tag_id = reader.GetInt32(tag_id_Ordinal);
			}
			int vm_pool_id_Ordinal = reader.GetOrdinal("vm_pool_id");
			if (!reader.IsDBNull(vm_pool_id_Ordinal))
			{
				gettags_vm_pool_map.vm_pool_id = reader.GetInt32(vm_pool_id_Ordinal);
			}

			return gettags_vm_pool_map;
		}
	}
	
}
