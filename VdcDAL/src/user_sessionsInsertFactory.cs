/*
 * Builds the dbo.Insertuser_sessions call for one user session, and maps its parameter names back
 * to entity properties for validation errors. Every field except user_id is optional: a null
 * string, or a login_time without a value, adds no parameter at all.
 */
using System;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
	#region user_sessionsInsertFactory
	internal class user_sessionsInsertFactory : IInsertFactory<user_sessions>, 
		IDbToBusinessEntityNameMapper
	{
		public DbCommand ConstructInsertCommand(Database db, user_sessions user_sessions)
		{
	    	DbCommand command = db.GetStoredProcCommand("dbo.Insertuser_sessions");

	    			if (user_sessions.browser != null)
		{
			db.AddInParameter(command, "browser", System.Data.DbType.String, user_sessions.browser);
		}
		if (user_sessions.client_type != null)
		{
			db.AddInParameter(command, "client_type", System.Data.DbType.String, user_sessions.client_type);
		}
		if (user_sessions.login_time.HasValue)
		{
			db.AddInParameter(command, "login_time", System.Data.DbType.DateTime, user_sessions.login_time);
		}
		if (user_sessions.os != null)
		{
			db.AddInParameter(command, "os", System.Data.DbType.String, user_sessions.os);
		}
		if (user_sessions.session_id != null)
		{
			db.AddInParameter(command, "session_id", System.Data.DbType.String, user_sessions.session_id);
		}
// user_id is added unconditionally, so every insert carries it even when the other fields are
// absent.
db.AddInParameter(command, "user_id", System.Data.DbType.Guid, user_sessions.user_id);

	    	return command;        	
		}

		/// <summary>
		/// Empty: the session is sent with the caller's values, and nothing is read back from the
		/// command after the insert.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, user_sessions user_sessions)		
        {
        }
        
		/// <summary>
		/// Names match the properties one to one; any other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
		{
			case "browser":
			return "browser";
		case "client_type":
			return "client_type";
		case "login_time":
			return "login_time";
		case "os":
			return "os";
		case "session_id":
			return "session_id";
		case "user_id":
			return "user_id";
			default:
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                GenericResources.InvalidParameterName),
                dbParameter);
			}

		}
	}
	
	#endregion
}
