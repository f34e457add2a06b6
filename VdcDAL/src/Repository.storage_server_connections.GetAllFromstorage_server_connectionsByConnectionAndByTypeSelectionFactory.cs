/*
 * Builds the command for the dbo.GetAllFromstorage_server_connectionsByConnectionAndByType stored
 * procedure. A whole storage_server_connections entity serves as the search key, but only its
 * connection, vfs_type and storage_type fields are read. The mapper translates those three
 * parameter names for error reporting.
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
	 internal class GetAllFromstorage_server_connectionsByConnectionAndByTypeSelectionFactory : ISelectionFactory<storage_server_connections>, IDbToBusinessEntityNameMapper
	{
		public GetAllFromstorage_server_connectionsByConnectionAndByTypeSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, storage_server_connections storage_server_connections)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromstorage_server_connectionsByConnectionAndByType");
			// Unlike the insert factory, these string values are added without a null check. A
			// null connection or vfs_type is therefore still passed as a parameter.
			db.AddInParameter(command, "connection", DbType.String, storage_server_connections.connection);
			db.AddInParameter(command, "vfs_type", DbType.String, storage_server_connections.vfs_type);
			db.AddInParameter(command, "storage_type", DbType.Int32, storage_server_connections.storage_type);
			return command;
		}

		/// <summary>
		/// Returns "connection", "vfs_type" and "storage_type" unchanged, matching exactly and
		/// case-sensitively. Any other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("connection"):
					return ("connection");
				case ("vfs_type"):
					return ("vfs_type");
				case ("storage_type"):
					return ("storage_type");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
