using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the Getrole_actionsByByrole_id stored procedure.
	/// </summary>
	internal class Getrole_actionsByByrole_idSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.Getrole_actionsByByrole_id, passing role_id as a Guid
		/// parameter.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, System.Guid role_id)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.Getrole_actionsByByrole_id");
			db.AddInParameter(cmd, "role_id", DbType.Guid, role_id);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// The only mapped name; other names from the database throw ArgumentException.
				case "role_id":
					return "role_id";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
