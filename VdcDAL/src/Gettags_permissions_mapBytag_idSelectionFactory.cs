using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the Gettags_permissions_mapBytag_id stored procedure.
	/// </summary>
	internal class Gettags_permissions_mapBytag_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Builds the command for dbo.Gettags_permissions_mapBytag_id with tag_id as a 32-bit
		/// integer parameter.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, int tag_id)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.Gettags_permissions_mapBytag_id");
			db.AddInParameter(cmd, "tag_id", DbType.Int32, tag_id);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Only tag_id is recognised; any other parameter name in a validation error raises
				// ArgumentException.
				case "tag_id":
					return "tag_id";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
