/*
 * Turns the current reader row into a new tags object, copying tag_id, tag_name, type, readonly
 * and parent_id. A database-null column is skipped, so the matching property keeps its default.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Factory for constructing domain object/collection: 'tags' .
    /// </summary>
    internal class GetTagsByVmpoolIdFactory : IDomainObjectFactory<tags>
    {
        public tags Construct(IDataReader reader)
        {
            tags tags = new tags();
    
            int tag_id_index = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_id_index))
            {
                tags.tag_id = reader.GetInt32(tag_id_index);
            }

            int tag_name_index = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(tag_name_index))
            {
                tags.tag_name = reader.GetString(tag_name_index);
            }

            int type_index = reader.GetOrdinal("type");
            if (!reader.IsDBNull(type_index))
            {
                // The stored integer is cast straight to TagsType. C# allows an enum value with no
                // named member, so an unknown code is stored instead of being rejected.
                tags.type = (TagsType)reader.GetInt32(type_index);
            }

            // The readonly column fills the IsReadonly property; it is the only column here whose
            // property name differs from the column name.
            int readonly_index = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(readonly_index) && !reader.IsDBNull(readonly_index))
                {
                    tags.IsReadonly = reader.GetBoolean(readonly_index);
                }

            // parent_id is read as an Int32, so a null parent leaves the property at its default.
            int parent_id_index = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(parent_id_index) && !reader.IsDBNull(parent_id_index))
                {
                    tags.parent_id = reader.GetInt32(parent_id_index);
                }
            return tags;
        }
    }
}
