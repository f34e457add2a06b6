/*
 * Builds one tags object from a row returned for a set of user-group tag ids. Each of the five
 * columns is looked up by name and copied only when non-null; the other fields keep the defaults
 * of new tags().
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetUserGroupTagsByTagIdsFactory : IDomainObjectFactory<tags>
	{
		#region IDomainObjectFactory<tags> Members

		public tags Construct(IDataReader reader)
		{
			tags tags = new tags();

			int ordinal;

            // Reading tag_name before tag_id is harmless, because GetOrdinal finds each column by
            // name whatever order the procedure returns them in.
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
            ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal))
            {
                tags.tag_id = reader.GetInt32(ordinal);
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
                // A stored integer such as 2 is cast straight to (TagsType)2, with no range check.
                tags.type = (TagsType)reader.GetInt32(ordinal);
            }

			return tags;
		}
		#endregion
	}
}
