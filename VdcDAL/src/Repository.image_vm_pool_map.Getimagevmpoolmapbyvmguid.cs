/*
 * Turns the current row of a data reader into an image_vm_pool_map object holding the image guid,
 * the internal drive mapping string and the vm guid. Each column is located by name and copied
 * only when it is not null.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class Getimage_vm_pool_mapByvm_guidFactory : IDomainObjectFactory<image_vm_pool_map>
	{
		public image_vm_pool_map Construct(IDataReader reader)
		{
			image_vm_pool_map image_vm_pool_map = new image_vm_pool_map();
			int image_guidIndex = reader.GetOrdinal("image_guid");
			if (!reader.IsDBNull(image_guidIndex))
			{
				image_vm_pool_map.image_guid = reader.GetGuid(image_guidIndex);
			}
			int internal_drive_mappingIndex = reader.GetOrdinal("internal_drive_mapping");
			if (!reader.IsDBNull(internal_drive_mappingIndex))
			{
				// internal_drive_mapping is kept as a string, exactly as the database stores it,
				// with no parsing.
				image_vm_pool_map.internal_drive_mapping = reader.GetString(internal_drive_mappingIndex);
			}
			int vm_guidIndex = reader.GetOrdinal("vm_guid");
			if (!reader.IsDBNull(vm_guidIndex))
			{
				image_vm_pool_map.vm_guid = reader.GetGuid(vm_guidIndex);
			}
			return image_vm_pool_map;
		}
	}
}
