using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Class to construct image_vm_map business objects for calls to the Getimage_vm_mapByvm_id stored procedure.
	/// </summary>
	internal class Getimage_vm_mapByvm_idFactory : IDomainObjectFactory<image_vm_map>
	{
		/// <summary>
		/// Null columns leave the image_vm_map defaults; active needs a bit column and the ids
		/// uniqueidentifier columns.
		/// </summary>
		public image_vm_map Construct(IDataReader reader)
		{
			// descriptive boundary - do NOT change or remove
			image_vm_map image_vm_map = new image_vm_map();
			int ord0 = reader.GetOrdinal("active");
			if (!reader.IsDBNull(ord0) && !reader.IsDBNull(ord0))
			{
				image_vm_map.active = reader.GetBoolean(ord0);
			}
			int ord1 = reader.GetOrdinal("image_id");
			if (!reader.IsDBNull(ord1))
			{
				image_vm_map.image_id = reader.GetGuid(ord1);
			}
			int ord2 = reader.GetOrdinal("vm_id");
			if (!reader.IsDBNull(ord2))
			{
				image_vm_map.vm_id = reader.GetGuid(ord2);
			}
			return image_vm_map;
		}
	}
}
