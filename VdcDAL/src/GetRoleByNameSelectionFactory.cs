/*
 * Prepares the dbo.GetRoleByName stored-procedure call with a single string parameter, and maps a
 * parameter name reported by a database error back to the business-entity property.
 * ConstructSelectCommand only builds the command; the repository sets its timeout, runs it and
 * disposes it.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetRoleByNameSelectionFactory : ISelectionFactory<System.String>, IDbToBusinessEntityNameMapper
    {

        #region ISelectionFactory<System.String> Members

        public DbCommand ConstructSelectCommand(Database db, System.String name)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetRoleByName");
            db.AddInParameter(dbCommand, "name", DbType.String, name);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "name":
                    return "name";
                default:
                    // Any name other than "name" throws ArgumentException with the offending name
                    // as ParamName, so an unexpected name in a validation error surfaces as an
                    // argument error.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
