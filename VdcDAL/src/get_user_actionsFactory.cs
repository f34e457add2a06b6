/*
 * Maps one reader row onto a new user_action_map, copying the user_id, tag_id and action_id
 * columns into the differently named userId, tagId and actionId properties. A NULL in any of these
 * columns skips that assignment.
 */
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class get_user_actionsFactory : IDomainObjectFactory<user_action_map>
	{
		public user_action_map Construct(IDataReader reader)
		{
			user_action_map mappedObject = new user_action_map();

			int user_id_index = reader.GetOrdinal("user_id");
			if (!reader.IsDBNull(user_id_index))
			{
				mappedObject.userId = reader.GetGuid(user_id_index);
			}
			int tag_id_index = reader.GetOrdinal("tag_id");
			if ((!reader.IsDBNull(tag_id_index)) && (!reader.IsDBNull(tag_id_index)))
			{
				mappedObject.tagId = reader.GetInt32(tag_id_index);
			}
			int action_id_index = reader.GetOrdinal("action_id");
			if (!reader.IsDBNull(action_id_index))
			{
				mappedObject.actionId = reader.GetInt32(action_id_index);
			}

			return mappedObject;
		}
	}
}
