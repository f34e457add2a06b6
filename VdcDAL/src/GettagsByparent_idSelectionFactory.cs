/*
 * Builds the command for dbo.GettagsByparent_id with one Int32 input, parent_id. It maps that name
 * back for reporting SQL validation errors against the right property.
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
	internal class GettagsByparent_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
		public GettagsByparent_idSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, int parent_id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GettagsByparent_id");
			db.AddInParameter(dbCommand, "parent_id", DbType.Int32, parent_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "parent_id":
						return "parent_id";
				}
			// Names other than parent_id throw an ArgumentException that carries the name.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
