/*
 * Builds the dbo.Insertroles_actions call that links an action to a role, and maps its two
 * parameter names back to entity properties for validation errors.
 */
using System;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
	#region roles_actionsInsertFactory
	internal class roles_actionsInsertFactory : IInsertFactory<roles_actions>, 
		IDbToBusinessEntityNameMapper
	{
		public DbCommand ConstructInsertCommand(Database db, roles_actions roles_actions)
		{
	    	DbCommand command = db.GetStoredProcCommand("dbo.Insertroles_actions");

	    			// Both values are added on every call; action_id goes in as a 32-bit integer,
	    			// the same form Getroles_actionsByaction_idFactory casts back to
	    			// VdcActionType.
	    			db.AddInParameter(command, "action_id", System.Data.DbType.Int32, roles_actions.action_id);
		db.AddInParameter(command, "role_id", System.Data.DbType.Guid, roles_actions.role_id);

	    	return command;        	
		}

		/// <summary>
		/// Left empty: both key values come from the caller, so nothing is read back after the
		/// insert.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, roles_actions roles_actions)		
        {
        }
        
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
		{
			case "action_id":
			return "action_id";
		case "role_id":
			return "role_id";
			default:
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                GenericResources.InvalidParameterName),
                dbParameter);
			}

		}
	}
	
	#endregion
}
