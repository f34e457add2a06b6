/*
 * Builds the dbo.Deleteuser_sessionsByuser_id command with one Guid input named user_id. The name
 * mapper accepts only that parameter.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the user_sessions table.
    /// </summary>
    internal class user_sessionsDeleteByuser_idFactory : IDeleteFactory<Guid>
    {
        #region IDeleteFactory<Guid> Members

        /// <summary>
        /// The Guid is bound exactly as given, and Guid.Empty is not rejected. The returned command
        /// has not been executed.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid user_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deleteuser_sessionsByuser_id");

            db.AddInParameter(dbCommand, "user_id", System.Data.DbType.Guid, user_id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // "user_id" maps to itself by exact, case-sensitive match. Every other string, null
            // included, reaches default and throws ArgumentException with that string as
            // ParamName.
            switch (dbParameter)
            {
                case "user_id":
                    return "user_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
