/*
 * Builds the command for dbo.GetPermissionsByVmId from one vm Guid. It also translates the vm_id
 * parameter name back for error reporting.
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
	internal class GetPermissionsByVmIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		public GetPermissionsByVmIdSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, System.Guid vm_id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetPermissionsByVmId");
			db.AddInParameter(dbCommand, "vm_id", DbType.Guid, vm_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "vm_id":
						return "vm_id";
				}
			// Any unrecognised parameter name throws an ArgumentException naming it.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
