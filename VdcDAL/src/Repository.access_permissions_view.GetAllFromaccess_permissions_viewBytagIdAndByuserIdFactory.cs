/*
 * Turns the current row of a data reader into one access_permissions_view object. For each column
 * it looks up the position by name and reads the value only when it is not DB null, so null
 * columns keep the object's default. Two integer columns are cast to enum types.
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
	 internal class GetAllFromaccess_permissions_viewBytagIdAndByuserIdFactory : IDomainObjectFactory<access_permissions_view>
	{
		public access_permissions_view Construct(IDataReader reader)
		{
			access_permissions_view access_permissions_view = new access_permissions_view();
			// GetOrdinal fails when the result set has no column with this name. The stored
			// procedure must therefore return every column named below, even when the value is
			// null.
			int ad_element_idIndex = reader.GetOrdinal("ad_element_id");
			if (!reader.IsDBNull(ad_element_idIndex))
			{
				access_permissions_view.ad_element_id = reader.GetGuid(ad_element_idIndex);
			}
			int ad_element_typeIndex = reader.GetOrdinal("ad_element_type");
			if (!reader.IsDBNull(ad_element_typeIndex))
			{
				access_permissions_view.ad_element_type = reader.GetString(ad_element_typeIndex);
			}
			int group_idIndex = reader.GetOrdinal("group_id");
			if (!reader.IsDBNull(group_idIndex))
			{
				access_permissions_view.group_id = reader.GetGuid(group_idIndex);
			}
			int group_nameIndex = reader.GetOrdinal("group_name");
			if (!reader.IsDBNull(group_nameIndex))
			{
				access_permissions_view.group_name = reader.GetString(group_nameIndex);
			}
			int is_inheritedIndex = reader.GetOrdinal("is_inherited");
			if (!reader.IsDBNull(is_inheritedIndex))
			{
				access_permissions_view.is_inherited = reader.GetBoolean(is_inheritedIndex);
			}
			// The column id_1 is copied into the property of the same name, like every other
			// column here.
			int id_1Index = reader.GetOrdinal("id_1");
			if (!reader.IsDBNull(id_1Index))
			{
				access_permissions_view.id_1 = reader.GetGuid(id_1Index);
			}
			int is_readonlyIndex = reader.GetOrdinal("is_readonly");
			if (!reader.IsDBNull(is_readonlyIndex))
			{
				access_permissions_view.is_readonly = reader.GetBoolean(is_readonlyIndex);
			}
			int role_idIndex = reader.GetOrdinal("role_id");
			if (!reader.IsDBNull(role_idIndex))
			{
				access_permissions_view.role_id = reader.GetGuid(role_idIndex);
			}
			int role_typeIndex = reader.GetOrdinal("role_type");
			if (!reader.IsDBNull(role_typeIndex))
			{
				// Casting an integer to an enum does not check it against the defined members. A
				// value such as 7 is kept as (role_type)7 even if no member has that value.
				access_permissions_view.role_type = (role_type)(reader.GetInt32(role_typeIndex));
			}
			int additional_permissionsIndex = reader.GetOrdinal("additional_permissions");
			if (!reader.IsDBNull(additional_permissionsIndex))
			{
				// additional_permissions is cast in the same unchecked way to permission_types.
				access_permissions_view.additional_permissions = (permission_types)(reader.GetInt32(additional_permissionsIndex));
			}
			return access_permissions_view;
		}
	}
}
