/*
 * Builds the delete command for one mapping between a LUN and a storage server connection, keyed
 * by both values. It also maps the two parameter names back for error reporting.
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

    internal class LUN_storage_server_connection_mapDeleteFactory : IDeleteFactory<DeleteLUN_storage_server_connection_mapIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, DeleteLUN_storage_server_connection_mapIdentity deleteLUN_storage_server_connection_mapIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.DeleteLUN_storage_server_connection_map");
            // Both key parts are sent as strings. The parameter name lUN_id starts with a
            // lower-case l, and the mapper matches that exact spelling because switch on strings
            // is case-sensitive.
            db.AddInParameter(cmd, "lUN_id", DbType.String, deleteLUN_storage_server_connection_mapIdentity.LUN_id);
            db.AddInParameter(cmd, "storage_server_connection", DbType.String, deleteLUN_storage_server_connection_mapIdentity.Storage_server_connection);
            return cmd;
        }

        /// <summary>
        /// Names map to themselves; any other name throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "lUN_id":
                    return "lUN_id";
                case "storage_server_connection":
                    return "storage_server_connection";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }



    #endregion

}
