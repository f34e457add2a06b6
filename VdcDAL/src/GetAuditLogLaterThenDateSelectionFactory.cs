using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetAuditLogLaterThenDate stored procedure.
	/// </summary>
	internal class GetAuditLogLaterThenDateSelectionFactory : ISelectionFactory<DateTime>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Passes date as DbType.DateTime; values before the SQL datetime minimum are rejected by
		/// the server.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, DateTime date)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetAuditLogLaterThenDate");
			db.AddInParameter(cmd, "date", DbType.DateTime, date);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// The only mapped parameter; other names throw ArgumentException.
				case "date":
					return "date";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
