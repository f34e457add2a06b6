/*
 * Builds the dbo.GetVmPoolTagsByAdElementId stored-procedure call, passing the given Guid as the
 * ad_id parameter. It also maps a parameter name from a database error back to the property of the
 * same name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetVmPoolTagsByAdElementIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {


        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, System.Guid ad_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVmPoolTagsByAdElementId");
            db.AddInParameter(dbCommand, "ad_id", DbType.Guid, ad_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "ad_id":
                    return "ad_id";
                default:
                    // Only "ad_id" is recognised; any other name throws ArgumentException carrying
                    // the name as ParamName, and this replaces any validation exception a caller
                    // would build from it.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
