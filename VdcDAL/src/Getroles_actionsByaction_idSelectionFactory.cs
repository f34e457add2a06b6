/*
 * Builds the command for dbo.Getroles_actionsByaction_id with a single Int32 input, action_id. It
 * also maps that parameter name back to a property name for the repositories' error handling.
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
	internal class Getroles_actionsByaction_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
		public Getroles_actionsByaction_idSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, int action_id)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getroles_actionsByaction_id");
			db.AddInParameter(dbCommand, "action_id", DbType.Int32, action_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "action_id":
						return "action_id";
				}
			// Only action_id is known; every other name throws an ArgumentException with the name
			// as ParamName.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
