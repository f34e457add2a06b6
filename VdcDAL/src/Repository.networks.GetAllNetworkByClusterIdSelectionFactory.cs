/*
 * Builds the command for the dbo.GetAllNetworkByClusterId stored procedure from one integer
 * cluster id. It also maps the parameter name back for error reporting.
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
	 internal class GetAllNetworkByClusterIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
		public GetAllNetworkByClusterIdSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, int iD)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetAllNetworkByClusterId");
			// The database parameter is named "ID" in upper case, and the mapper below must use
			// exactly the same spelling.
			db.AddInParameter(command, "ID", DbType.Int32, iD);
			return command;
		}

		/// <summary>
		/// The switch is case-sensitive, so "ID" is returned as it is while "id" or any other name
		/// throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("ID"):
					return ("ID");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
