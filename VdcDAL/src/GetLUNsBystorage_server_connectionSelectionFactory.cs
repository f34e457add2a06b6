/*
 * Turns a storage server connection string into a command for one stored procedure with a single
 * string input parameter. It also maps that parameter's name to itself, so a database error that
 * names it can be reported against the matching property.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Builds the call to dbo.GetLUNsBystorage_server_connection, keyed by the connection string.
    /// </summary>
    internal class GetLUNsBystorage_server_connectionSelectionFactory : ISelectionFactory<string>
    {

        public GetLUNsBystorage_server_connectionSelectionFactory() : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, string storage_server_connection)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetLUNsBystorage_server_connection");
            // This name must match the procedure's parameter and the one case in the mapper below,
            // so a rename has to change both.
            db.AddInParameter(cmd, "storage_server_connection", DbType.String, storage_server_connection);
            return cmd;
        }

        /// <summary>
        /// Maps the one parameter name to itself. Any other name throws ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_server_connection":
                    return "storage_server_connection";
                default:
                    // The unknown name becomes the exception's parameter name, and the message
                    // text comes from a resource.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
