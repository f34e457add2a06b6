using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetRolsByid stored procedure.
	/// </summary>
	internal class GetRolsByidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.GetRolsByid with the id as a Guid parameter; Guid.Empty is
		/// passed like any other value.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, System.Guid id)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetRolsByid");
			db.AddInParameter(cmd, "id", DbType.Guid, id);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Must stay in step with the parameter name added above for validation errors to
				// map.
				case "id":
					return "id";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
