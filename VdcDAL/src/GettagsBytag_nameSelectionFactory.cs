/*
 * Creates the stored-procedure command that looks up tags by tag_name, passed as a String
 * parameter. It maps tag_name back for error reporting, and any other parameter name raises an
 * ArgumentException.
 */
using System.Data;

using System;
using VdcDAL.DbBroker.Generic;
using VdcDAL;
using System.Globalization;

namespace VdcDAL
{
    #region GettagsBytag_nameSelectionFactory
    internal class GettagsBytag_nameSelectionFactory 
        : ISelectionFactory<String>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, string tag_name)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.GettagsBytag_name");
            // The parameter name must stay tag_name so the mapper below can resolve it.
            db.AddInParameter(cmd, "tag_name", DbType.String, tag_name);

            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_name":
                   return "tag_name";
            default:
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
