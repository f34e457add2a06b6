/*
 * Builds a tags object from one reader row by column name, copying description, tag_id, tag_name,
 * parent_id, readonly and type. Any column that is DB null is skipped, which keeps the object's
 * default for that property.
 */
using System.Data;
using System.Data.Common;
namespace VdcDAL
{
    internal class GettagsBytag_idFactory : IDomainObjectFactory<tags>
    {
        public tags Construct(IDataReader reader)
        {
            tags tags = new tags();
            int descriptionOrdinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(descriptionOrdinal))
            {
                tags.description = reader.GetString(descriptionOrdinal);
            }
            int tag_idOrdinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_idOrdinal))
            {
                tags.tag_id = reader.GetInt32(tag_idOrdinal);
            }
            int tag_nameOrdinal = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(tag_nameOrdinal))
            {
                tags.tag_name = reader.GetString(tag_nameOrdinal);
            }
            int parent_idOrdinal = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(parent_idOrdinal))
            {
                tags.parent_id = reader.GetInt32(parent_idOrdinal);
            }
            int readonlyOrdinal = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(readonlyOrdinal))
            {
                // The column "readonly" lands on the property IsReadonly, so renaming either side
                // must keep this pairing intact.
                tags.IsReadonly = reader.GetBoolean(readonlyOrdinal);
            }
            int typeOrdinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(typeOrdinal))
            {
                // The type integer is cast to TagsType with no range check, so an undefined number
                // passes through as is.
                tags.type = (TagsType)reader.GetInt32(typeOrdinal);
            }
            return tags;
        }
    }
}
