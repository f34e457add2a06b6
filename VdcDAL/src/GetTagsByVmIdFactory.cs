/*
 * Turns the current reader row into a tags object for the per-VM tag query. It reads tag_id,
 * tag_name, parent_id, readonly and type by column name and skips any DBNull value, so that field
 * keeps its new tags() value.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetTagsByVmIdFactory : IDomainObjectFactory<tags>
	{
		#region IDomainObjectFactory<tags> Members

		public tags Construct(IDataReader reader)
		{
			tags tags = new tags();

			// Every lookup is by name, so the column order in the result does not matter, but each
			// named column must exist.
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
            if (!reader.IsDBNull(ordinal))
            {
                tags.parent_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(ordinal))
            {
                tags.IsReadonly = reader.GetBoolean(ordinal);
            }
            ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal))
            {
                // An integer with no matching TagsType member still converts without error.
                tags.type = (TagsType)reader.GetInt32(ordinal);
            }

			return tags;
		}
		#endregion
	}
}
