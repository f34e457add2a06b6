/*
 * Builds one permissions object from the current row of a data reader, copying the ad_element_id,
 * id, is_readonly and role_id columns. Each column is looked up by name and copied only when it is
 * not DB null, so a null column leaves the value a new permissions object starts with.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class GetPermissionsByAdElementIdFactory : IDomainObjectFactory<permissions>
	{
		public permissions Construct(IDataReader reader)
		{
			permissions getpermissions = new permissions();

			int ad_element_id_Ordinal = reader.GetOrdinal("ad_element_id");
			if (!reader.IsDBNull(ad_element_id_Ordinal))
			{
				getpermissions.ad_element_id = reader.GetGuid(ad_element_id_Ordinal);
			}
			int id_Ordinal = reader.GetOrdinal("id");
			if (!reader.IsDBNull(id_Ordinal))
			{
				getpermissions.id = reader.GetGuid(id_Ordinal);
			}
			int is_readonly_Ordinal = reader.GetOrdinal("is_readonly");
			if (!reader.IsDBNull(is_readonly_Ordinal))
			{
				getpermissions.is_readonly = reader.GetBoolean(is_readonly_Ordinal);
			}
			int role_id_Ordinal = reader.GetOrdinal("role_id");
			if (!reader.IsDBNull(role_id_Ordinal))
			{
				getpermissions.role_id = reader.GetGuid(role_id_Ordinal);
			}

			return getpermissions;
		}
	}
	
}
