/*
 * Builds the update command for dbo.Updateimage_vm_pool_map from an image_vm_pool_map, passing
 * image_guid and vm_guid as Guids and internal_drive_mapping as a string. It also maps those three
 * parameter names back to property names for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class image_vm_pool_mapUpdateFactory : IUpdateFactory<image_vm_pool_map>, IDbToBusinessEntityNameMapper
	{
		public image_vm_pool_mapUpdateFactory()
		{}
		public DbCommand ConstructUpdateCommand(Database db, image_vm_pool_map image_vm_pool_map)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updateimage_vm_pool_map");
			db.AddInParameter(dbCommand, "image_guid", DbType.Guid, image_vm_pool_map.image_guid);
			// When internal_drive_mapping is null, the parameter is not added at all, so the
			// procedure receives no value for it rather than an explicit NULL.
			if (image_vm_pool_map.internal_drive_mapping != null)
			{
				db.AddInParameter(dbCommand, "internal_drive_mapping", DbType.String, image_vm_pool_map.internal_drive_mapping);
			}
			db.AddInParameter(dbCommand, "vm_guid", DbType.Guid, image_vm_pool_map.vm_guid);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "image_guid":
						return "image_guid";
					case "internal_drive_mapping":
						return "internal_drive_mapping";
					case "vm_guid":
						return "vm_guid";
				}
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
