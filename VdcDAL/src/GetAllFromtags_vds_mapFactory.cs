using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Class to construct tags_vds_map business objects for calls to the GetAllFromtags_vds_map stored procedure.
	/// </summary>
	internal class GetAllFromtags_vds_mapFactory : IDomainObjectFactory<tags_vds_map>
	{
		/// <summary>
		/// Both ids are read as Int32, so the columns must be int; null values keep the default of
		/// zero.
		/// </summary>
		public tags_vds_map Construct(IDataReader reader)
		{
			// descriptive boundary - do NOT change or remove
			tags_vds_map tags_vds_map = new tags_vds_map();
			int ord0 = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(ord0))
			{
				tags_vds_map.tag_id = reader.GetInt32(ord0);
			}
			int ord1 = reader.GetOrdinal("vds_id");
			if (!reader.IsDBNull(ord1))
			{
				tags_vds_map.vds_id = reader.GetInt32(ord1);
			}
			return tags_vds_map;
		}
	}
}
