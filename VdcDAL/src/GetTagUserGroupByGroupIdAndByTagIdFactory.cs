using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Class to construct tags_user_group_map business objects for calls to the GetTagUserGroupByGroupIdAndByTagId stored procedure.
	/// </summary>
	internal class GetTagUserGroupByGroupIdAndByTagIdFactory : IDomainObjectFactory<tags_user_group_map>
	{
		/// <summary>
		/// Null columns are skipped and leave the defaults; both columns must exist in the result
		/// set or GetOrdinal throws.
		/// </summary>
		public tags_user_group_map Construct(IDataReader reader)
		{
			// descriptive boundary - do NOT change or remove
			tags_user_group_map tags_user_group_map = new tags_user_group_map();
			int ord0 = reader.GetOrdinal("group_id");
			if (!reader.IsDBNull(ord0))
			{
				// group_id is a Guid while tag_id is an Int32; the column types must match these
				// readers.
				tags_user_group_map.group_id = reader.GetGuid(ord0);
			}
			int ord1 = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(ord1))
			{
				tags_user_group_map.tag_id = reader.GetInt32(ord1);
			}
			return tags_user_group_map;
		}
	}
}
