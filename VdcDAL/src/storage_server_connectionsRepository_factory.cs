/*
 * Holds two row readers for storage_server_connections: one for the lookup by id and one for the
 * lookup by storage type. Both read the same eight columns the same way. Construct reads the
 * reader's current row without advancing it, builds a new entity, and fills each field whose
 * column is not NULL. A NULL column leaves its field at the entity's initial value.
 */
using System.Text;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region DomainObjectFactory
    /// <summary>
    /// Row reader for the lookup by id.
    /// </summary>
    internal class Getstorage_server_connectionsByidFactory : IDomainObjectFactory<storage_server_connections>
    {
        #region Constructor
        public Getstorage_server_connectionsByidFactory()
        {
        }
        #endregion
        #region Instance Members
        public storage_server_connections Construct(IDataReader reader)
        {
            storage_server_connections storage_server_connections = new storage_server_connections();
            int columnIndex;
            // GetOrdinal resolves each column by name, so column order in the result set does not
            // matter. All eight names must be present, or GetOrdinal throws.
            columnIndex = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.connection = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("id");
            if (!reader.IsDBNull(columnIndex))
            {
                // id is read as a string, matching the string id the repository uses for this
                // table.
                storage_server_connections.id = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.iqn = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("port");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.port = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.portal = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("password");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.password = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(columnIndex))
            {
                // storage_type is stored as an int and cast to StorageType. A number with no
                // matching enum member still casts without error.
                storage_server_connections.storage_type = (StorageType)reader.GetInt32(columnIndex);
            }
            columnIndex = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.user_name = reader.GetString(columnIndex);
            }
            // The entity is returned even when every column was NULL; Construct never returns
            // null.
            return storage_server_connections;
        }
        #endregion
    }
    #endregion
    #region DomainObjectFactory
    /// <summary>
    /// Has the same reading logic as Getstorage_server_connectionsByidFactory, so a column change
    /// has to be made in both classes.
    /// </summary>
    internal class Getstorage_server_connectionsByStorageTypeFactory : IDomainObjectFactory<storage_server_connections>
    {
        #region Constructor
        public Getstorage_server_connectionsByStorageTypeFactory()
        {
        }
        #endregion
        #region Instance Members
        public storage_server_connections Construct(IDataReader reader)
        {
            // A fresh entity is created on each call, so rows never share an object between
            // Construct calls.
            storage_server_connections storage_server_connections = new storage_server_connections();
            int columnIndex;
            columnIndex = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.connection = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("id");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.id = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.iqn = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("port");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.port = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.portal = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("password");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.password = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(columnIndex))
            {
                // The same int-to-StorageType cast as the lookup by id; an undefined number also
                // passes through unchecked.
                storage_server_connections.storage_type = (StorageType)reader.GetInt32(columnIndex);
            }
            columnIndex = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(columnIndex))
            {
                storage_server_connections.user_name = reader.GetString(columnIndex);
            }
            return storage_server_connections;
        }
        #endregion
    }
    #endregion
}
