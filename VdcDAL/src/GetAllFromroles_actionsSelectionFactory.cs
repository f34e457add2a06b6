using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetAllFromroles_actions stored procedure.
	/// </summary>
	internal class GetAllFromroles_actionsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// The stored procedure takes no parameters, so the NullableIdentity argument is ignored.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromroles_actions");
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// With no parameters every name is unknown, so any validation error from the
				// procedure turns into ArgumentException.
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
