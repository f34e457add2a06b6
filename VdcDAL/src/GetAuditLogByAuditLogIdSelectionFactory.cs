using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetAuditLogByAuditLogId stored procedure.
	/// </summary>
	internal class GetAuditLogByAuditLogIdSelectionFactory : ISelectionFactory<long>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// The long id is sent as DbType.Int32, so values outside the Int32 range fail on
		/// conversion rather than reaching the procedure.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, long audit_log_id)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetAuditLogByAuditLogId");
			db.AddInParameter(cmd, "audit_log_id", DbType.Int32, audit_log_id);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Must match the parameter name above for validation errors to map to a property.
				case "audit_log_id":
					return "audit_log_id";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
