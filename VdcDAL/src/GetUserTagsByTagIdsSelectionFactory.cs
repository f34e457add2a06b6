/*
 * Builds the stored-procedure call that fetches user tags for a list of tag ids, sent as one
 * string. The mapper turns a database parameter name back into an entity property name when an
 * error is reported.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetUserTagsByTagIdsSelectionFactory : ISelectionFactory<System.String>
	{
		#region ISelectionFactory<System.String> Members

		public DbCommand ConstructSelectCommand(Database db, System.String tag_ids)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.GetUserTagsByTagIds");

            // The string is passed through as given, without splitting or checking.
            db.AddInParameter(dc, "tag_ids", DbType.String, tag_ids);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
                case "tag_ids":
                    return "tag_ids";
                // Any other name throws ArgumentException, with dbParameter as its parameter name.
                default:
					throw new ArgumentException(
						String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
						dbParameter
					);
			}
		}

		#endregion
	}
}
