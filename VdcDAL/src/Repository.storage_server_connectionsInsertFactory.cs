/*
 * Builds the insert command for the dbo.Insertstorage_server_connections stored procedure from a
 * storage_server_connections entity. Each string field, including id, is added only when it is not
 * null. storage_type is always added as an Int32. SetNewID reads nothing back, so the entity keeps
 * the id it was given. The mapper translates parameter names for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class storage_server_connectionsInsertFactory : IInsertFactory<storage_server_connections>, IDbToBusinessEntityNameMapper
	{
		public storage_server_connectionsInsertFactory()
		{
		}
		public DbCommand ConstructInsertCommand(Database db, storage_server_connections storage_server_connections)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Insertstorage_server_connections");

			// Null strings leave their parameter out of the command, so the stored procedure must
			// provide a default for each of them or SQL Server rejects the call.
			if (storage_server_connections.connection != null)
			{
				db.AddInParameter(command, "connection", DbType.String, storage_server_connections.connection);
			}
			// id is a string here and is supplied by the caller, not generated during the insert.
			if (storage_server_connections.id != null)
			{
				db.AddInParameter(command, "id", DbType.String, storage_server_connections.id);
			}
			if (storage_server_connections.iqn != null)
			{
				db.AddInParameter(command, "iqn", DbType.String, storage_server_connections.iqn);
			}
			if (storage_server_connections.portal != null)
			{
				db.AddInParameter(command, "portal", DbType.String, storage_server_connections.portal);
			}
			if (storage_server_connections.port != null)
			{
				db.AddInParameter(command, "port", DbType.String, storage_server_connections.port);
			}
			if (storage_server_connections.password != null)
			{
				db.AddInParameter(command, "password", DbType.String, storage_server_connections.password);
			}
			// storage_type is the only value added with no null check.
			db.AddInParameter(command, "storage_type", DbType.Int32, storage_server_connections.storage_type);
			if (storage_server_connections.user_name != null)
			{
				db.AddInParameter(command, "user_name", DbType.String, storage_server_connections.user_name);
			}
			return command;
		}

		/// <summary>
		/// Empty, so no value from the executed command is copied into the entity.
		/// </summary>
		public void SetNewID(Database db, DbCommand command,storage_server_connections storage_server_connections)
		{
		}

		/// <summary>
		/// Maps six names to themselves. "portal" and "port" are added to the command but have no
		/// case here, so an error naming either of them throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("connection"):
					return ("connection");
				case ("id"):
					return ("id");
				case ("iqn"):
					return ("iqn");
				case ("password"):
					return ("password");
				case ("storage_type"):
					return ("storage_type");
				case ("user_name"):
					return ("user_name");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
