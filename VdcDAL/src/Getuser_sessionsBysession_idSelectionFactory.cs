/*
 * Builds the dbo.Getuser_sessionsBysession_id stored-procedure call with the given string sent as
 * the session_id parameter. It also maps a parameter name from a database error back to the
 * property of the same name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getuser_sessionsBysession_idSelectionFactory : ISelectionFactory<System.String>, IDbToBusinessEntityNameMapper
    {


        #region ISelectionFactory<System.String> Members

        public DbCommand ConstructSelectCommand(Database db, System.String session_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getuser_sessionsBysession_id");
            db.AddInParameter(dbCommand, "session_id", DbType.String, session_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "session_id":
                    return "session_id";
                default:
                    // Only "session_id" is recognised and maps to itself; any other name throws
                    // ArgumentException carrying that name as ParamName, in place of a validation
                    // exception.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
