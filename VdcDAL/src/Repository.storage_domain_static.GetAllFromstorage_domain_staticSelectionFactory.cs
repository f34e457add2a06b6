/*
 * Builds the parameterless command for the dbo.GetAllFromstorage_domain_static stored procedure.
 * The NullableIdentity argument only satisfies the single-argument factory interface and is never
 * read.
 */
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class GetAllFromstorage_domain_staticSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
		public GetAllFromstorage_domain_staticSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromstorage_domain_static");
			return command;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// The procedure has no parameters, so every name, including null, is rejected with
			// ArgumentException.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
