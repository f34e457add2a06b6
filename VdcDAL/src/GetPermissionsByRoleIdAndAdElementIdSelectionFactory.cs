/*
 * Turns a role id and AD element id pair into a call to the
 * dbo.GetPermissionsByRoleIdAndAdElementId stored procedure, and maps the procedure's parameter
 * names back to entity property names. The repository passes the identity to
 * ConstructSelectCommand and, when the database reports a validation error, asks this mapper which
 * property the failing parameter belongs to.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class GetPermissionsByRoleIdAndAdElementIdSelectionFactory : ISelectionFactory<GetPermissionsByRoleIdAndAdElementIdIdentity>
    , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, GetPermissionsByRoleIdAndAdElementIdIdentity getPermissionsByRoleIdAndAdElementIdIdentity)
        {
	    	DbCommand command = db.GetStoredProcCommand("dbo.GetPermissionsByRoleIdAndAdElementId");
	
	    	db.AddInParameter(command, "ad_element_id", System.Data.DbType.Guid, getPermissionsByRoleIdAndAdElementIdIdentity.Ad_element_id);
			db.AddInParameter(command, "role_id", System.Data.DbType.Guid, getPermissionsByRoleIdAndAdElementIdIdentity.Role_id);

	    	return command;
        }

        #endregion
        
        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Both parameter names map to identically named properties; any other name throws
            // ArgumentException that names the rejected parameter.
            switch (dbParameter)
            {
				case "ad_element_id":
					return "ad_element_id";
				case "role_id":
					return "role_id";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
