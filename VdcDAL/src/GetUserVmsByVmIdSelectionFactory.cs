/*
 * Builds the dbo.GetUserVmsByVmId stored procedure call from one VM Guid, and maps that parameter
 * name back to an entity property when the database reports a validation error.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class GetUserVmsByVmIdSelectionFactory : ISelectionFactory<System.Guid>
    , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, System.Guid vm_id)
        {
	    	DbCommand command = db.GetStoredProcCommand("dbo.GetUserVmsByVmId");
	
	    	// The Guid is a value type, so this parameter is added on every call, even for
	    	// Guid.Empty.
	    	db.AddInParameter(command, "vm_id", System.Data.DbType.Guid, vm_id);

	    	return command;
        }

        #endregion
        
        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
				// Any name other than vm_id throws ArgumentException.
				case "vm_id":
					return "vm_id";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
