/*
 * Builds the insert command that links a LUN to a storage server connection, and maps the two
 * parameter names back to property names. The insert generates no key, so SetNewID has nothing to
 * copy back.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class LUN_storage_server_connection_mapInsertFactory : IInsertFactory<LUN_storage_server_connection_map>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<LUN_storage_server_connection_map> Members
        /// <summary>
        /// Each string field is added only when non-null. If both are null, the command is sent
        /// with no parameters, and what happens then is up to the procedure.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, LUN_storage_server_connection_map lUN_storage_server_connection_map)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.InsertLUN_storage_server_connection_map");
            if (lUN_storage_server_connection_map.LUN_id != null)
            {
                db.AddInParameter(command, "LUN_id", DbType.String, lUN_storage_server_connection_map.LUN_id);
            }
            if (lUN_storage_server_connection_map.storage_server_connection != null)
            {
                db.AddInParameter(command, "storage_server_connection", DbType.String, lUN_storage_server_connection_map.storage_server_connection);
            }
            return command;
        }

        /// <summary>
        /// Left empty because the command has no output parameter, so there is no generated value
        /// to copy onto the entity.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, LUN_storage_server_connection_map lUN_storage_server_connection_map) { }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// LUN_id and storage_server_connection map to identical names. Any other name throws
        /// ArgumentException naming the rejected parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "LUN_id": return "LUN_id";
                case "storage_server_connection": return "storage_server_connection";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
