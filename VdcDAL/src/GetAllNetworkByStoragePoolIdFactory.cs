/*
 * Maps one reader row onto a new network object, finding each column by name, so column order in
 * the result does not matter. id and storage_pool_id are read as Guids, type and vlan_id as Int32,
 * stp and is_display as booleans, and the rest as strings. A NULL column skips its assignment, so
 * that property keeps whatever value the network constructor gave it.
 */
using System.Data;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class GetAllNetworkByStoragePoolIdFactory : IDomainObjectFactory<network>
	{
		public network Construct(IDataReader reader)
		{
			network mappedObject = new network();

			int id_index = reader.GetOrdinal("id");
			if (!reader.IsDBNull(id_index))
			{
				mappedObject.id = reader.GetGuid(id_index);
			}

			int name_index = reader.GetOrdinal("name");
			if (!reader.IsDBNull(name_index))
			{
				mappedObject.name = reader.GetString(name_index);
			}

			int description_index = reader.GetOrdinal("description");
			if (!reader.IsDBNull(description_index))
			{
				mappedObject.description = reader.GetString(description_index);
			}

			// GetInt32 requires the type column to hold a 32-bit integer; another column type
			// makes the reader throw.
			int type_index = reader.GetOrdinal("type");
			if ((!reader.IsDBNull(type_index)) && (!reader.IsDBNull(type_index)))
			{
				mappedObject.type = reader.GetInt32(type_index);
			}

			int addr_index = reader.GetOrdinal("addr");
			if (!reader.IsDBNull(addr_index))
			{
				mappedObject.addr = reader.GetString(addr_index);
			}

			int subnet_index = reader.GetOrdinal("subnet");
			if (!reader.IsDBNull(subnet_index))
			{
				mappedObject.subnet = reader.GetString(subnet_index);
			}

			int gateway_index = reader.GetOrdinal("gateway");
			if (!reader.IsDBNull(gateway_index))
			{
				mappedObject.gateway = reader.GetString(gateway_index);
			}

			// A NULL vlan_id leaves the property untouched rather than setting it to zero.
			int vlan_id_index = reader.GetOrdinal("vlan_id");
			if ((!reader.IsDBNull(vlan_id_index)) && (!reader.IsDBNull(vlan_id_index)))
			{
				mappedObject.vlan_id = reader.GetInt32(vlan_id_index);
			}

			int stp_index = reader.GetOrdinal("stp");
			if ((!reader.IsDBNull(stp_index)) && (!reader.IsDBNull(stp_index)))
			{
				mappedObject.stp = reader.GetBoolean(stp_index);
			}

			// storage_pool_id may come back NULL, and in that case it is skipped in the same way.
			int storage_pool_id_index = reader.GetOrdinal("storage_pool_id");
			if ((!reader.IsDBNull(storage_pool_id_index)) && (!reader.IsDBNull(storage_pool_id_index)))
			{
				mappedObject.storage_pool_id = reader.GetGuid(storage_pool_id_index);
			}

			int is_display_index = reader.GetOrdinal("is_display");
			if ((!reader.IsDBNull(is_display_index)) && (!reader.IsDBNull(is_display_index)))
			{
				mappedObject.is_display = reader.GetBoolean(is_display_index);
			}
			return mappedObject;
		}
	}
}
