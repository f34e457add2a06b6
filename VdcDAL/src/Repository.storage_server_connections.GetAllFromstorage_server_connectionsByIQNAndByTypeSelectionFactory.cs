/*
 * Builds the command for the dbo.GetAllFromstorage_server_connectionsByIQNAndByType stored
 * procedure. It uses a storage_server_connections entity as the key but reads only its iqn and
 * storage_type fields. The mapper translates those two names for error reporting.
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
	 internal class GetAllFromstorage_server_connectionsByIQNAndByTypeSelectionFactory : ISelectionFactory<storage_server_connections>, IDbToBusinessEntityNameMapper
	{
		public GetAllFromstorage_server_connectionsByIQNAndByTypeSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, storage_server_connections storage_server_connections)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromstorage_server_connectionsByIQNAndByType");
			// iqn is added even when it is null. Other fields of the entity, such as connection,
			// are ignored by this query.
			db.AddInParameter(command, "iqn", DbType.String, storage_server_connections.iqn);
			db.AddInParameter(command, "storage_type", DbType.Int32, storage_server_connections.storage_type);
			return command;
		}

		/// <summary>
		/// Only "iqn" and "storage_type" map to themselves. Any other name throws
		/// ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("iqn"):
					return ("iqn");
				case ("storage_type"):
					return ("storage_type");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
