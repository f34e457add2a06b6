using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Class to construct permissions business objects for calls to the GetPermissionsByRoleId stored procedure.
	/// </summary>
	internal class GetPermissionsByRoleIdFactory : IDomainObjectFactory<permissions>
	{
		/// <summary>
		/// Fills a permissions object column by column; null columns keep the default values and a
		/// missing column throws.
		/// </summary>
		public permissions Construct(IDataReader reader)
		{
			// descriptive boundary - do NOT change or remove
			permissions permissions = new permissions();
			int ord0 = reader.GetOrdinal("ad_element_id");
			if (!reader.IsDBNull(ord0))
			{
				permissions.ad_element_id = reader.GetGuid(ord0);
			}
			int ord1 = reader.GetOrdinal("id");
			if (!reader.IsDBNull(ord1))
			{
				permissions.id = reader.GetGuid(ord1);
			}
			int ord2 = reader.GetOrdinal("is_readonly");
			if (!reader.IsDBNull(ord2))
			{
				// is_readonly must be a bit column for GetBoolean to succeed.
				permissions.is_readonly = reader.GetBoolean(ord2);
			}
			int ord3 = reader.GetOrdinal("role_id");
			if (!reader.IsDBNull(ord3))
			{
				permissions.role_id = reader.GetGuid(ord3);
			}
			return permissions;
		}
	}
}
