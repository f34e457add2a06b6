/*
 * Builds the stored procedure command from one identity object, passing its LUN_id and
 * Storage_server_connection as two string inputs. It also maps those two parameter names back to
 * property names, so validation errors raised by the procedure can name the right property.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionSelectionFactory : ISelectionFactory<GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity>, IDbToBusinessEntityNameMapper
	{
		public GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity getLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity)
		{
			// The procedure name is shorter than the class name, so any search for the procedure
			// by the class name will not find it.
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetLUN_storage_server_connection_mapByLUNBystorage_server_conn");
			db.AddInParameter(dbCommand, "LUN_id", DbType.String, getLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity.LUN_id);
			db.AddInParameter(dbCommand, "storage_server_connection", DbType.String, getLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity.Storage_server_connection);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// Both known names map to themselves. For example, an error reported against
			// storage_server_connection is attributed to that same property. Any other name
			// throws.
			switch (dbParameter)
				{
					case "LUN_id":
						return "LUN_id";
					case "storage_server_connection":
						return "storage_server_connection";
				}
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
