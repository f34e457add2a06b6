/*
 * Builds the command for the dbo.GetRolesByAdElementIdAndNullTag stored procedure with a single
 * Guid input, ad_element_id. It also maps that parameter name back to an entity property name for
 * the repositories' SQL error handling.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL.DbBroker
{
	internal class GetRolesByAdElementIdAndNullTagSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
		public GetRolesByAdElementIdAndNullTagSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, System.Guid ad_element_id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetRolesByAdElementIdAndNullTag");
			db.AddInParameter(dbCommand, "ad_element_id", DbType.Guid, ad_element_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "ad_element_id":
						return "ad_element_id";
				}
			// Any name other than ad_element_id is rejected with an ArgumentException whose
			// ParamName is the unknown name.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
