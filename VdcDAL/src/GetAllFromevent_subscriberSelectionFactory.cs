/*
 * Builds a parameterless command for dbo.GetAllFromevent_subscriber. The NullableIdentity argument
 * is not read; it only satisfies the single-argument selection interface.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class GetAllFromevent_subscriberSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
		public GetAllFromevent_subscriberSelectionFactory()
		{}
		public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromevent_subscriber");
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// With no parameters to map, every name is rejected with an ArgumentException that
			// carries the name as ParamName.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
