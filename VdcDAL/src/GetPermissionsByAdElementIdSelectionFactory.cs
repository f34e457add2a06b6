/*
 * Builds the command for dbo.GetPermissionsByAdElementId, which is keyed by a single Guid. It also
 * tells the broker which entity property that one parameter corresponds to.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class GetPermissionsByAdElementIdSelectionFactory : ISelectionFactory<Guid>,
                            IDbToBusinessEntityNameMapper
    {
        public GetPermissionsByAdElementIdSelectionFactory() { }
        public DbCommand ConstructSelectCommand(Database db,Guid ad_element_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetPermissionsByAdElementId");
            // The Guid is sent as the ad_element_id input parameter, and this name must match the
            // stored procedure's parameter name.
            db.AddInParameter(dbCommand, "ad_element_id", DbType.Guid, ad_element_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // ad_element_id maps to the property of the same name, and any other name throws
            // ArgumentException with that name as paramName.
            switch(dbParameter)
            {
              case "ad_element_id":      return "ad_element_id";
              default: throw new ArgumentException(
                 String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
              );
            }
        }
    }

}
