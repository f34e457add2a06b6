/*
 * Builds the command for the dbo.GetBookmarkBybookmark_name stored procedure, with the bookmark
 * name as its only input. It also maps that parameter name back to a property name for error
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
	 internal class GetBookmarkBybookmark_nameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		public GetBookmarkBybookmark_nameSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, string bookmark_name)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetBookmarkBybookmark_name");
			db.AddInParameter(command, "bookmark_name", DbType.String, bookmark_name);
			return command;
		}

		/// <summary>
		/// Only "bookmark_name", matched exactly and case-sensitively, is returned as it is. Any
		/// other name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("bookmark_name"):
					return ("bookmark_name");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
