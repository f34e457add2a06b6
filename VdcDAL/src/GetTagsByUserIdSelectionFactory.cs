/*
 * Builds the dbo.GetTagsByUserId stored procedure call from a single string of user ids, and maps
 * its one parameter name back to an entity property for error reporting.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class GetTagsByUserIdSelectionFactory : ISelectionFactory<System.String>
    , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, System.String user_ids)
        {
	    	DbCommand command = db.GetStoredProcCommand("dbo.GetTagsByUserId");
	
	    	// The whole string is sent unchanged as one DbType.String parameter, with no parsing
	    	// done here.
	    	db.AddInParameter(command, "user_ids", System.Data.DbType.String, user_ids);

	    	return command;
        }

        #endregion
        
        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
				// Only user_ids is known; any other name throws ArgumentException.
				case "user_ids":
					return "user_ids";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
