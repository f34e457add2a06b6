using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the Getroles_actionsByAdElementId stored procedure.
	/// </summary>
	internal class Getroles_actionsByAdElementIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// The Guid is sent under the name id to dbo.Getroles_actionsByAdElementId.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, System.Guid id)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.Getroles_actionsByAdElementId");
			db.AddInParameter(cmd, "id", DbType.Guid, id);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Maps the single id parameter; keep it equal to the name used in AddInParameter.
				case "id":
					return "id";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
