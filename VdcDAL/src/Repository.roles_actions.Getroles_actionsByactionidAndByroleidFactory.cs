/*
 * Turns the current row of a data reader into a roles_actions object. The integer action_id is
 * cast to VdcActionType and role_id is read as a guid, with null columns left at their defaults.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class Getroles_actionsByaction_idAndByrole_idFactory : IDomainObjectFactory<roles_actions>
	{
		public roles_actions Construct(IDataReader reader)
		{
			roles_actions roles_actions = new roles_actions();
			int action_idIndex = reader.GetOrdinal("action_id");
			if (!reader.IsDBNull(action_idIndex))
			{
				// The cast does not check the integer against the defined VdcActionType members.
				roles_actions.action_id = (VdcCommon.VdcAction.VdcActionType)(reader.GetInt32(action_idIndex));
			}
			int role_idIndex = reader.GetOrdinal("role_id");
			if (!reader.IsDBNull(role_idIndex))
			{
				roles_actions.role_id = reader.GetGuid(role_idIndex);
			}
			return roles_actions;
		}
	}
}
