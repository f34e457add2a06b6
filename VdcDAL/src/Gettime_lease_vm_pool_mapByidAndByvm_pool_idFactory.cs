/*
 * Maps one reader row onto a new time_lease_vm_pool_map. It reads start_time and end_time as
 * DateTime values, id as a Guid, and type and vm_pool_id as integers. Columns are found by name,
 * so their order in the result does not matter. A NULL column skips its assignment, so the
 * property keeps its constructor value.
 */
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class Gettime_lease_vm_pool_mapByidAndByvm_pool_idFactory : IDomainObjectFactory<time_lease_vm_pool_map>
	{
		public time_lease_vm_pool_map Construct(IDataReader reader)
		{
			time_lease_vm_pool_map mappedObject = new time_lease_vm_pool_map();

			int end_time_index = reader.GetOrdinal("end_time");
			if (!reader.IsDBNull(end_time_index))
			{
				mappedObject.end_time = reader.GetDateTime(end_time_index);
			}
			int id_index = reader.GetOrdinal("id");
			if (!reader.IsDBNull(id_index))
			{
				mappedObject.id = reader.GetGuid(id_index);
			}
			int start_time_index = reader.GetOrdinal("start_time");
			if (!reader.IsDBNull(start_time_index))
			{
				mappedObject.start_time = reader.GetDateTime(start_time_index);
			}
			int type_index = reader.GetOrdinal("type");
			if (!reader.IsDBNull(type_index))
			{
				mappedObject.type = reader.GetInt32(type_index);
			}
			int vm_pool_id_index = reader.GetOrdinal("vm_pool_id");
			if (!reader.IsDBNull(vm_pool_id_index))
			{
				mappedObject.vm_pool_id = reader.GetInt32(vm_pool_id_index);
			}

			return mappedObject;
		}
	}
}
