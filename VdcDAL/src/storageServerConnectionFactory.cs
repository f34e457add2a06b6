/*
 * Holds two pieces for storage server connections. A row factory copies the columns of the current
 * reader row into a storage_server_connections object. A selection factory builds the
 * stored-procedure command that finds connections by their connection string and maps that
 * parameter name back for error reporting.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region Getstorage_server_connectionsByVolumeGroupIdFactory
    internal class Getstorage_server_connectionsByVolumeGroupIdFactory : IDomainObjectFactory<storage_server_connections>
    {
        public storage_server_connections Construct(IDataReader reader)
        {
            storage_server_connections storage_server_connections = new storage_server_connections();
            // Each column is looked up by name and copied only when it is not NULL, leaving the
            // property at its initial value otherwise; a column missing from the result set makes
            // GetOrdinal throw.
            int connection = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(connection))
                storage_server_connections.connection = reader.GetString(connection);
            int id = reader.GetOrdinal("id");
            // id is read with GetString, so the column must hold text here.
            if (!reader.IsDBNull(id))
                storage_server_connections.id = reader.GetString(id);
            int iqn = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(iqn))
                storage_server_connections.iqn = reader.GetString(iqn);
            int port = reader.GetOrdinal("port");
            if (!reader.IsDBNull(port))
                storage_server_connections.port = reader.GetString(port);
            int portal = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(portal))
                storage_server_connections.portal = reader.GetString(portal);
            int password = reader.GetOrdinal("password");
            if (!reader.IsDBNull(password))
                storage_server_connections.password = reader.GetString(password);

            int storage_type = reader.GetOrdinal("storage_type");
            // storage_type is cast from its integer to StorageType without checking that the value
            // is a defined member.
            if (!reader.IsDBNull(storage_type))
                storage_server_connections.storage_type = (StorageType)reader.GetInt32(storage_type);

            int user_name = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(user_name))
                storage_server_connections.user_name = reader.GetString(user_name);
            return storage_server_connections;
        }

    }
    #endregion

    #region Getstorage_server_connectionsByConnectionSelectionFactory
    internal class Getstorage_server_connectionsByConnectionSelectionFactory 
        : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, string connection)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByConnection");
            // The connection string is the only parameter, matching the single name the mapper
            // below accepts.
            db.AddInParameter(cmd, "connection", DbType.String, connection);

            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "connection":
                   return "connection";
            default:
                    throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
