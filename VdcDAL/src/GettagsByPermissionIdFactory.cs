/*
 * Builds a tags object from the current reader row, copying description, tag_id, parent_id,
 * tag_name, readonly and type one column at a time. Any column that holds NULL is skipped, so its
 * property keeps the value the new object starts with.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region GettagsByPermissionIdFactory
    internal class GettagsByPermissionIdFactory : IDomainObjectFactory<tags>
    {
        public tags Construct(IDataReader reader)
        {
            tags tags = new tags();
            int columnName = reader.GetOrdinal("description");
            if (!reader.IsDBNull(columnName))
                tags.description = reader.GetString(columnName);
            int assigned = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(assigned))
                tags.tag_id = reader.GetInt32(assigned);
            int parent_id = reader.GetOrdinal("parent_id");
            if ((!reader.IsDBNull(parent_id)) && (!reader.IsDBNull(parent_id)))
                tags.parent_id = reader.GetInt32(parent_id);
            int tag_name = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(tag_name))
                tags.tag_name = reader.GetString(tag_name);
            // The readonly column is stored in IsReadonly and must come back as a boolean for
            // GetBoolean to succeed.
            int @readonly = reader.GetOrdinal("readonly");
            if ((!reader.IsDBNull(@readonly)) && (!reader.IsDBNull(@readonly)))
                tags.IsReadonly = reader.GetBoolean(@readonly);

            int type = reader.GetOrdinal("type");
            // The integer is cast straight to TagsType, and C# does not check that the number is a
            // defined member, so an unknown value passes through unchanged.
            if (!reader.IsDBNull(type)) tags.type = (TagsType)reader.GetInt32(type);            

            return tags;

        }
    #endregion
    }
}
