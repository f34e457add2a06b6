using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetAllFromAuditLog stored procedure.
	/// </summary>
	internal class GetAllFromAuditLogSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// No parameters are sent; the NullableIdentity only satisfies the generic selection
		/// interface.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromAuditLog");
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Every parameter name is rejected because the procedure has no inputs.
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
