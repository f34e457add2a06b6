using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the Gettime_leasedad_groups_by_vm_pool_id stored procedure.
	/// </summary>
	internal class Gettime_leasedad_groups_by_vm_pool_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.Gettime_leasedad_groups_by_vm_pool_id with the pool id as a
		/// 32-bit integer parameter.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, int vmPoolId)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.Gettime_leasedad_groups_by_vm_pool_id");
			db.AddInParameter(cmd, "vmPoolId", DbType.Int32, vmPoolId);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Keep this name equal to the one passed to AddInParameter, or validation errors
				// naming it will throw ArgumentException instead.
				case "vmPoolId":
					return "vmPoolId";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
