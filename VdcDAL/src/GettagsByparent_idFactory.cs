/*
 * Fills a tags object from the current data-reader row, reading six columns and skipping any that
 * is DBNull so its field keeps the default; parent_id and readonly are wrapped as nullable values
 * and type is cast to TagsType.
 */
using System;
using System.Data;

namespace VdcDAL
{
    internal class GettagsByparent_idFactory : IDomainObjectFactory<tags>
    {
        public tags Construct(IDataReader reader)
        {
            tags tags = new tags();
            int ord = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ord))
            {
                tags.description = reader.GetString(ord);
            }
            int ord2 = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ord2))
            {
                tags.tag_id = reader.GetInt32(ord2);
            }
            int ord3 = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(ord3))
            {
                tags.tag_name = reader.GetString(ord3);
            }
            int ord4 = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(ord4) && !reader.IsDBNull(ord4))
            {
                tags.parent_id = new System.Nullable<int>(reader.GetInt32(ord4));
            }
            int ord5 = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(ord5) && !reader.IsDBNull(ord5))
            {
                // The readonly column goes into IsReadonly, so the property name differs from the
                // column name.
                tags.IsReadonly = new System.Nullable<bool>(reader.GetBoolean(ord5));
            }
            int ord6 = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ord6))
            {
                // The cast does not check that the integer names a TagsType member.
                tags.type = ((TagsType)(reader.GetInt32(ord6)));
            }
            return tags;
        }
    }
}
