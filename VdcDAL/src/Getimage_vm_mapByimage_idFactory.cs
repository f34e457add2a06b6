/*
 * Maps one reader row onto a new image_vm_map, reading active as a boolean and image_id and vm_id
 * as Guids. NULL columns are skipped, so those properties keep their constructor values.
 */
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class Getimage_vm_mapByimage_idFactory : IDomainObjectFactory<image_vm_map>
	{
		public image_vm_map Construct(IDataReader reader)
		{
			image_vm_map mappedObject = new image_vm_map();

			int active_index = reader.GetOrdinal("active");
			if ((!reader.IsDBNull(active_index)) && (!reader.IsDBNull(active_index)))
			{
				mappedObject.active = reader.GetBoolean(active_index);
			}
			int image_id_index = reader.GetOrdinal("image_id");
			if (!reader.IsDBNull(image_id_index))
			{
				mappedObject.image_id = reader.GetGuid(image_id_index);
			}
			int vm_id_index = reader.GetOrdinal("vm_id");
			if (!reader.IsDBNull(vm_id_index))
			{
				mappedObject.vm_id = reader.GetGuid(vm_id_index);
			}

			return mappedObject;
		}
	}
}
