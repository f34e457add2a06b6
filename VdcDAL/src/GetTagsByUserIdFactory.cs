/*
 * Builds a tags object from the current reader row, copying tag_id, tag_name, parent_id, readonly
 * and type when each is not DB null.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetTagsByUserIdFactory : IDomainObjectFactory<tags>
    {
        #region IDomainObjectFactory Members

        public tags Construct(IDataReader reader)
        {
            // Properties whose column is null keep the value the new object starts with.
            tags tags = new tags();

            //Getting values from the IDataReader interface

            int tag_id_ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_id_ordinal))
            {
                tags.tag_id = reader.GetInt32(tag_id_ordinal);
            }
            int tag_name_ordinal = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(tag_name_ordinal))
            {
                tags.tag_name = reader.GetString(tag_name_ordinal);
            }
            int parent_id_ordinal = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(parent_id_ordinal))
            {
                tags.parent_id = reader.GetInt32(parent_id_ordinal);
            }
            int readonly_ordinal = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(readonly_ordinal))
            {
                // The column named "readonly" is stored in IsReadonly.
                tags.IsReadonly = reader.GetBoolean(readonly_ordinal);
            }
            int type_ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(type_ordinal))
            {
                // The integer is cast to TagsType without a range check, so a number outside the
                // defined members still becomes a TagsType value.
                tags.type = (TagsType)reader.GetInt32(type_ordinal);
            }


            return tags;
        }

        #endregion
    }
} 
