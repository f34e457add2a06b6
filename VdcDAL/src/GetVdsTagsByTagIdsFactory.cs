/*
 * Reads one row returned for a set of VDS tag ids into a new tags object. It copies tag_id,
 * tag_name, parent_id, readonly and type by column name, and skips any DBNull so that the field
 * keeps its initial value.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetVdsTagsByTagIdsFactory : IDomainObjectFactory<tags>
	{
		#region IDomainObjectFactory<tags> Members

		public tags Construct(IDataReader reader)
		{
			tags tags = new tags();

			// The ordinal is fetched again before each read, so the code works whatever order the
			// columns come in.
			int ordinal;

            ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal))
            {
                tags.tag_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(ordinal))
            {
                tags.tag_name = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(ordinal)) { if (!reader.IsDBNull(ordinal))
            {
                tags.parent_id = reader.GetInt32(ordinal);
            }
 }
            ordinal = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(ordinal)) { if (!reader.IsDBNull(ordinal))
            {
                tags.IsReadonly = reader.GetBoolean(ordinal);
            }
 }
            ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal))
            {
                // TagsType is filled from a raw int; a value with no named member is kept as it
                // is.
                tags.type = (TagsType)reader.GetInt32(ordinal);
            }

			return tags;
		}
		#endregion
	}
}
