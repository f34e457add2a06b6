/*
 * Builds the select command that looks up storage server connections by their connection details.
 * It sends six string fields of the identity object to dbo.Getstorage_server_connectionsByKey and
 * maps those parameter names back for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    internal class Getstorage_server_connectionsByKeySelectionFactory : ISelectionFactory<Getstorage_server_connectionsByKeyIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// All six parameters are added on every call, whatever their values, so the procedure
        /// always receives the full set.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, Getstorage_server_connectionsByKeyIdentity getstorage_server_connectionsByKeyIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByKey");
            db.AddInParameter(cmd, "connection", DbType.String, getstorage_server_connectionsByKeyIdentity.Connection);
            db.AddInParameter(cmd, "iqn", DbType.String, getstorage_server_connectionsByKeyIdentity.Iqn);
            db.AddInParameter(cmd, "password", DbType.String, getstorage_server_connectionsByKeyIdentity.Password);
            db.AddInParameter(cmd, "port", DbType.String, getstorage_server_connectionsByKeyIdentity.Port);
            db.AddInParameter(cmd, "portal", DbType.String, getstorage_server_connectionsByKeyIdentity.Portal);
            // The parameter is named username, while the row factories read a column named
            // user_name; the mapper below accepts only username.
            db.AddInParameter(cmd, "username", DbType.String, getstorage_server_connectionsByKeyIdentity.Username);
            return cmd;
        }

        /// <summary>
        /// Each accepted name maps to itself. Any other name throws ArgumentException carrying that
        /// name as its parameter name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "connection":
                    return "connection";
                case "iqn":
                    return "iqn";
                case "password":
                    return "password";
                case "port":
                    return "port";
                case "portal":
                    return "portal";
                case "username":
                    return "username";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
