/*
 * Builds the command for dbo.GetPermissionsByRoleId, taking the role Guid as its only input. It
 * also maps that parameter name back to a property name.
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
	internal class GetPermissionsByRoleIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		public GetPermissionsByRoleIdSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, System.Guid role_id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetPermissionsByRoleId");
			db.AddInParameter(dbCommand, "role_id", DbType.Guid, role_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "role_id":
						return "role_id";
				}
			// Names other than role_id throw an ArgumentException that carries the rejected name.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
