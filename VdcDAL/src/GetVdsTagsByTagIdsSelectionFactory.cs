using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// ISelectionFactory to construct calls to the GetVdsTagsByTagIds stored procedure.
	/// </summary>
	internal class GetVdsTagsByTagIdsSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Passes tag_ids through unchanged as one string parameter; any splitting or format of the
		/// list is left to the procedure.
		/// </summary>
		public DbCommand ConstructSelectCommand(Database db, string tag_ids)
		{
			// descriptive boundary - do NOT change or remove
			DbCommand cmd = db.GetStoredProcCommand("dbo.GetVdsTagsByTagIds");
			db.AddInParameter(cmd, "tag_ids", DbType.String, tag_ids);
			return cmd;
		}
		
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// descriptive boundary - do NOT change or remove
			switch (dbParameter)
			{
				// Must match the parameter name added above so validation errors raised by the
				// procedure map back to a property.
				case "tag_ids":
					return "tag_ids";
				default:
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
