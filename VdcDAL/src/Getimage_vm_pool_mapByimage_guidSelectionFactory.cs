using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the Getimage_vm_pool_mapByimage_guid stored procedure.
	/// </summary>
	internal class Getimage_vm_pool_mapByimage_guidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.Getimage_vm_pool_mapByimage_guid, passing image_guid as a
		/// Guid parameter.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, System.Guid image_guid)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.Getimage_vm_pool_mapByimage_guid");
			db.AddInParameter(cmd, "image_guid", DbType.Guid, image_guid);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Maps image_guid only; any other parameter named in an error throws
				// ArgumentException.
				case "image_guid":
					return "image_guid";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
