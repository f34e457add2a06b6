/*
 * Builds one tags object from the current reader row. It reads tag_id, tag_name, parent_id,
 * readonly and type by column name and skips any column that is DB null, so that field keeps the
 * value a new tags object starts with.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class GetVmTagsByTagIdFactory : IDomainObjectFactory<tags>
	{
		public tags Construct(IDataReader reader)
		{
			tags gettags = new tags();

			int tag_id_Ordinal = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(tag_id_Ordinal))
			{
				gettags.tag_id = reader.GetInt32(tag_id_Ordinal);
			}
			int tag_name_Ordinal = reader.GetOrdinal("tag_name");
			if (!reader.IsDBNull(tag_name_Ordinal))
			{
				gettags.tag_name = reader.GetString(tag_name_Ordinal);
			}
			int parent_id_Ordinal = reader.GetOrdinal("parent_id");
			if (!reader.IsDBNull(parent_id_Ordinal))
			{
				if(!reader.IsDBNull(parent_id_Ordinal))
				gettags.parent_id = reader.GetInt32(parent_id_Ordinal);
			}
			int readonly_Ordinal = reader.GetOrdinal("readonly");
			if (!reader.IsDBNull(readonly_Ordinal))
			{
				if(!reader.IsDBNull(readonly_Ordinal))
				gettags.IsReadonly = reader.GetBoolean(readonly_Ordinal);
			}
			int type_Ordinal = reader.GetOrdinal("type");
			if (!reader.IsDBNull(type_Ordinal))
			{
				// The stored integer is cast straight to TagsType with no range check, so an
				// unknown number still yields an enum value.
				gettags.type = (TagsType)reader.GetInt32(type_Ordinal);
			}

			return gettags;
		}
	}
	
}
