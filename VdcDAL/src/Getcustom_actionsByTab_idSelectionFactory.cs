/*
 * Builds the dbo.Getcustom_actionsByTab_id stored-procedure call, sending the given Int32 as the
 * tab parameter. It also maps a parameter name reported by a database error back to the
 * business-entity property.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getcustom_actionsByTab_idSelectionFactory : ISelectionFactory<System.Int32>, IDbToBusinessEntityNameMapper
    {


        #region ISelectionFactory<System.Int32> Members

        public DbCommand ConstructSelectCommand(Database db, System.Int32 tab)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getcustom_actionsByTab_id");
            db.AddInParameter(dbCommand, "tab", DbType.Int32, tab);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tab":
                    return "tab";
                default:
                    // Only "tab" maps, and it maps to itself; any other name throws
                    // ArgumentException with that name as ParamName.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
