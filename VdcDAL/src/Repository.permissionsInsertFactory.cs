/*
 * Builds the insert command for the dbo.InsertPermission stored procedure from a permissions
 * entity. It always passes four values: ad_element_id, id, is_readonly and role_id. The id is
 * supplied by the caller. SetNewID reads nothing back after the insert, so the entity is not
 * changed.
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
	 internal class permissionsInsertFactory : IInsertFactory<permissions>, IDbToBusinessEntityNameMapper
	{
		public permissionsInsertFactory()
		{
		}
		public DbCommand ConstructInsertCommand(Database db, permissions permissions)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.InsertPermission");

			db.AddInParameter(command, "ad_element_id", DbType.Guid, permissions.ad_element_id);
			db.AddInParameter(command, "id", DbType.Guid, permissions.id);
			db.AddInParameter(command, "is_readonly", DbType.Boolean, permissions.is_readonly);
			db.AddInParameter(command, "role_id", DbType.Guid, permissions.role_id);
			return command;
		}

		/// <summary>
		/// Empty, so no generated value is copied back into the entity after the command runs.
		/// </summary>
		public void SetNewID(Database db, DbCommand command,permissions permissions)
		{
		}

		/// <summary>
		/// Maps the four inserted parameter names to themselves, matching exactly and
		/// case-sensitively. Any other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("ad_element_id"):
					return ("ad_element_id");
				case ("id"):
					return ("id");
				case ("is_readonly"):
					return ("is_readonly");
				case ("role_id"):
					return ("role_id");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
