/*
 * Builds the dbo.Getstorage_server_connectionsByid stored procedure call from a single string id,
 * and maps that parameter name back to an entity property when the database reports a validation
 * error.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class Getstorage_server_connectionsByidSelectionFactory : ISelectionFactory<System.String>
    , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, System.String id)
        {
	    	DbCommand command = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByid");
	
	    	// The id is a string here, not a Guid, and is sent as DbType.String.
	    	db.AddInParameter(command, "id", System.Data.DbType.String, id);

	    	return command;
        }

        #endregion
        
        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
				// Any name other than id throws ArgumentException.
				case "id":
					return "id";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
