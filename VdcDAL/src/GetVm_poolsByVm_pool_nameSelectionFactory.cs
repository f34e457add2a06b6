using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetVm_poolsByVm_pool_name stored procedure.
	/// </summary>
	internal class GetVm_poolsByVm_pool_nameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.GetVm_poolsByVm_pool_name, passing the pool name as a string
		/// parameter; a null name is still added, so what it matches is left to the procedure.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, string vm_pool_name)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetVm_poolsByVm_pool_name");
			db.AddInParameter(cmd, "vm_pool_name", DbType.String, vm_pool_name);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Only the one parameter is mapped; any other name from a server error message
				// throws, so this case must track the procedure's parameter.
				case "vm_pool_name":
					return "vm_pool_name";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
