/*
 * Turns the current row of a data reader into a custom_actions object. It reads the id, name,
 * path, tab and description columns by name, skips nulls so that the default value stays, and
 * casts the integer tab column to TabType.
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
	 internal class Getcustom_actionsByTab_idFactory : IDomainObjectFactory<custom_actions>
	{
		public custom_actions Construct(IDataReader reader)
		{
			custom_actions custom_actions = new custom_actions();
			int action_idIndex = reader.GetOrdinal("action_id");
			if (!reader.IsDBNull(action_idIndex))
			{
				custom_actions.action_id = reader.GetInt32(action_idIndex);
			}
			int action_nameIndex = reader.GetOrdinal("action_name");
			if (!reader.IsDBNull(action_nameIndex))
			{
				custom_actions.action_name = reader.GetString(action_nameIndex);
			}
			int pathIndex = reader.GetOrdinal("path");
			if (!reader.IsDBNull(pathIndex))
			{
				custom_actions.path = reader.GetString(pathIndex);
			}
			// The tab value is read only when the column is not null. When it is null, tab keeps
			// the default value of TabType.
			int tabIndex = reader.GetOrdinal("tab");
			if(!reader.IsDBNull(tabIndex))
				if (!reader.IsDBNull(tabIndex))
				{
					// The cast does not check that the integer is a defined TabType member.
					custom_actions.tab = (TabType)(reader.GetInt32(tabIndex));
				}
			int descriptionIndex = reader.GetOrdinal("description");
			if (!reader.IsDBNull(descriptionIndex))
			{
				custom_actions.description = reader.GetString(descriptionIndex);
			}
			return custom_actions;
		}
	}
}
