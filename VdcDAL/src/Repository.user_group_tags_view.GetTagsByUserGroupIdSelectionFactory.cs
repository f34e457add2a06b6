/*
 * Builds the command for the dbo.GetTagsByUserGroupId stored procedure. The group ids are passed
 * as a single string value, and the mapper translates that parameter name back for error
 * reporting.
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
	 internal class GetTagsByUserGroupIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		public GetTagsByUserGroupIdSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, string group_ids)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetTagsByUserGroupId");
			// The whole group_ids value is sent as one String parameter, with no null check.
			db.AddInParameter(command, "group_ids", DbType.String, group_ids);
			return command;
		}

		/// <summary>
		/// Only "group_ids" maps to itself. Any other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("group_ids"):
					return ("group_ids");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
