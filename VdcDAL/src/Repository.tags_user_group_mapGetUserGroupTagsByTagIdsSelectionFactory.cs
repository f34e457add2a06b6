/*
 * Builds the command for the dbo.GetUserGroupTagsByTagIds stored procedure. The tag ids are passed
 * as a single string value, and the mapper translates that one parameter name back for error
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
	 internal class GetUserGroupTagsByTagIdsSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		public GetUserGroupTagsByTagIdsSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, string tag_ids)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetUserGroupTagsByTagIds");
			// The whole value travels as one String parameter. Any structure inside it is left for
			// the stored procedure to interpret.
			db.AddInParameter(command, "tag_ids", DbType.String, tag_ids);
			return command;
		}

		/// <summary>
		/// Only "tag_ids" maps to itself. Any other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("tag_ids"):
					return ("tag_ids");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
