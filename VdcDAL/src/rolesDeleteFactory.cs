/*
 * Builds the delete command for dbo.DeleteRole from a single role Guid passed as id. It also maps
 * that one name back for the repositories' SQL error handling.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class rolesDeleteFactory : IDeleteFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		public rolesDeleteFactory()
		{}
		public DbCommand ConstructDeleteCommand(Database db, System.Guid id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteRole");
			db.AddInParameter(dbCommand, "id", DbType.Guid, id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "id":
						return "id";
				}
			// Any name other than id throws an ArgumentException with that name as ParamName.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
