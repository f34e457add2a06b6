/*
 * Builds the command for the dbo.Getstorage_server_connectionsByVolumeGroupId stored procedure
 * from a volume group id. That id is a string, not a guid or an integer. The mapper translates the
 * one parameter name back for error reporting.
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
	 internal class Getstorage_server_connectionsByVolumeGroupIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		public Getstorage_server_connectionsByVolumeGroupIdSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, string volume_group_id)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByVolumeGroupId");
			// The value is passed as it is, with no null check or trimming.
			db.AddInParameter(command, "volume_group_id", DbType.String, volume_group_id);
			return command;
		}

		/// <summary>
		/// Only "volume_group_id", matched exactly, is returned. Any other name throws
		/// ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("volume_group_id"):
					return ("volume_group_id");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
