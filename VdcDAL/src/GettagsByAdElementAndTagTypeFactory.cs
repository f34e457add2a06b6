/*
 * Maps one reader row onto a new tags object by column name. It reads tag_id and parent_id as
 * integers, tag_name and description as strings, readonly as a boolean, and type as an integer
 * converted to TagsType. NULL columns are skipped, leaving the constructor's values in place.
 */
using System.Data;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class GettagsByAdElementAndTagTypeFactory : IDomainObjectFactory<tags>
	{
		public tags Construct(IDataReader reader)
		{
			tags mappedObject = new tags();

			int tag_id_index = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(tag_id_index))
			{
				mappedObject.tag_id = reader.GetInt32(tag_id_index);
			}

			int tag_name_index = reader.GetOrdinal("tag_name");
			if (!reader.IsDBNull(tag_name_index))
			{
				mappedObject.tag_name = reader.GetString(tag_name_index);
			}

			int description_index = reader.GetOrdinal("description");
			if (!reader.IsDBNull(description_index))
			{
				mappedObject.description = reader.GetString(description_index);
			}

			// The readonly column is stored in IsReadonly.
			int readonly_index = reader.GetOrdinal("readonly");
			if ((!reader.IsDBNull(readonly_index)) && (!reader.IsDBNull(readonly_index)))
			{
				mappedObject.IsReadonly = reader.GetBoolean(readonly_index);
			}

			int type_index = reader.GetOrdinal("type");
			if (!reader.IsDBNull(type_index))
			{
				// The cast does no range check, so a stored number with no matching TagsType
				// member still yields a TagsType value holding that number.
				mappedObject.type = (TagsType)reader.GetInt32(type_index);
			}

			int parent_id_index = reader.GetOrdinal("parent_id");
			if ((!reader.IsDBNull(parent_id_index)) && (!reader.IsDBNull(parent_id_index)))
			{
				mappedObject.parent_id = reader.GetInt32(parent_id_index);
			}
			return mappedObject;
		}
	}
}
