/*
 * Maps one reader row onto a new user_sessions object, reading user_id as a Guid and session_id as
 * a string. Each is skipped when NULL.
 */
using System.Data;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class Getuser_sessionsBysession_idAndByuser_idFactory : IDomainObjectFactory<user_sessions>
	{
		public user_sessions Construct(IDataReader reader)
		{
			user_sessions mappedObject = new user_sessions();

			int user_id_index = reader.GetOrdinal("user_id");
			if (!reader.IsDBNull(user_id_index))
			{
				mappedObject.user_id = reader.GetGuid(user_id_index);
			}

			int session_id_index = reader.GetOrdinal("session_id");
			if (!reader.IsDBNull(session_id_index))
			{
				mappedObject.session_id = reader.GetString(session_id_index);
			}

			return mappedObject;
		}
	}
}
