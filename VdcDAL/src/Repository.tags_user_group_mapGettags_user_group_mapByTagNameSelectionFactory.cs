/*
 * Builds the command for the dbo.Gettags_user_group_mapByTagName stored procedure, with a tag name
 * string as its only input. The mapper translates that parameter name back for error reporting.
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
	 internal class Gettags_user_group_mapByTagNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		public Gettags_user_group_mapByTagNameSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, string tag_name)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Gettags_user_group_mapByTagName");
			// The name is passed exactly as given, with no null check, trimming or case change.
			db.AddInParameter(command, "tag_name", DbType.String, tag_name);
			return command;
		}

		/// <summary>
		/// Only "tag_name", matched case-sensitively, is returned. Any other name throws
		/// ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("tag_name"):
					return ("tag_name");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
