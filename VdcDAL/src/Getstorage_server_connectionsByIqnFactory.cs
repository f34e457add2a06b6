using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="storage_server_connections"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Getstorage_server_connectionsByIqnFactory : IDomainObjectFactory<storage_server_connections>
	{
        #region IDomainObjectCreator<storage_server_connections> Members

        /// <summary>
        /// Constructs a domain object of the type storage_server_connections
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public storage_server_connections Construct(IDataReader reader)
        {
            //Initialize a storage_server_connections domain object:
            storage_server_connections storage_server_connectionsObj = new storage_server_connections();
            //connection
            int iConnection = reader.GetOrdinal("connection");
            // Each column is read only when it is non-NULL. A NULL leaves the field at the value
            // set by the constructor.
            if (!reader.IsDBNull(iConnection))
                storage_server_connectionsObj.connection = reader.GetString(iConnection);
            //id
            int iId = reader.GetOrdinal("id");
            // id is read as a string, not a Guid, which matches the DbType.String used when
            // connections are updated.
            if (!reader.IsDBNull(iId))
                storage_server_connectionsObj.id = reader.GetString(iId);
            //iqn
            int iIqn = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(iIqn))
                storage_server_connectionsObj.iqn = reader.GetString(iIqn);
            //port
            int iPort = reader.GetOrdinal("port");
            // port is also a string column.
            if (!reader.IsDBNull(iPort))
                storage_server_connectionsObj.port = reader.GetString(iPort);
            //portal
            int iPortal = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(iPortal))
                storage_server_connectionsObj.portal = reader.GetString(iPortal);
            //password
            int iPassword = reader.GetOrdinal("password");
            if (!reader.IsDBNull(iPassword))
                storage_server_connectionsObj.password = reader.GetString(iPassword);
            //storage_type
            int iStorage_type = reader.GetOrdinal("storage_type");
            // The int column is cast directly to StorageType. Values with no named enum member are
            // still accepted by the cast.
            if (!reader.IsDBNull(iStorage_type))
                storage_server_connectionsObj.storage_type = (StorageType)reader.GetInt32(iStorage_type);
            //user_name
            int iUser_name = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(iUser_name))
                storage_server_connectionsObj.user_name = reader.GetString(iUser_name);

            //Return the constructed domain object:
            return storage_server_connectionsObj;
        }
        #endregion

	}
}
