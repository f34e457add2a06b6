/*
 * Builds one roles_actions object from the current reader row: the integer action_id column is
 * cast to VdcActionType and role_id is read as a Guid, each only when the column is not DB null.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;
using VdcCommon.VdcAction;

namespace VdcDAL
{
	internal class Getroles_actionsByaction_idFactory : IDomainObjectFactory<roles_actions>
	{
		public roles_actions Construct(IDataReader reader)
		{
			roles_actions getroles_actions = new roles_actions();

			int action_id_Ordinal = reader.GetOrdinal("action_id");
			if (!reader.IsDBNull(action_id_Ordinal))
			{
				getroles_actions.action_id = (VdcActionType)reader.GetInt32(action_id_Ordinal);
			}
			int role_id_Ordinal = reader.GetOrdinal("role_id");
			if (!reader.IsDBNull(role_id_Ordinal))
			{
				getroles_actions.role_id = reader.GetGuid(role_id_Ordinal);
			}

			return getroles_actions;
		}
	}
	
}
