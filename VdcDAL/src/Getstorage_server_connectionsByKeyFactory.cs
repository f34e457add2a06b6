/*
 * Turns rows describing storage server connections into storage_server_connections objects. Two
 * factory classes do this with identical code: each reads the same eight columns by name and
 * leaves any NULL column at the property's default. Neither class holds state, and each reads only
 * the row the reader is currently positioned on.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Select factories for each Select method
    internal class Getstorage_server_connectionsByKeyFactory : IDomainObjectFactory<storage_server_connections>
    {
        /// <summary>
        /// Every column except storage_type is read with GetString, including port, so the port is
        /// kept as text rather than as a number.
        /// </summary>
        public storage_server_connections Construct(IDataReader reader)
        {
            storage_server_connections entity = new storage_server_connections();
            // Columns are looked up by name, so their order in the result set does not matter, but
            // each one must be present.
            int index = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(index))
                entity.connection = reader.GetString(index);
            index = reader.GetOrdinal("id");
            if (!reader.IsDBNull(index))
                entity.id = reader.GetString(index);
            index = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(index))
                entity.iqn = reader.GetString(index);
            index = reader.GetOrdinal("port");
            if (!reader.IsDBNull(index))
                entity.port = reader.GetString(index);
            index = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(index))
                entity.portal = reader.GetString(index);
            index = reader.GetOrdinal("password");
            if (!reader.IsDBNull(index))
                entity.password = reader.GetString(index);
            index = reader.GetOrdinal("storage_type");
            // storage_type is stored as an Int32 and cast straight to StorageType, so a value of 3
            // becomes (StorageType)3 whether or not a named member has that value.
            if (!reader.IsDBNull(index))
                entity.storage_type = (StorageType)reader.GetInt32(index);
            index = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(index))
                entity.user_name = reader.GetString(index);

            return entity;
        }
    }

    /// <summary>
    /// Same column-by-column mapping as Getstorage_server_connectionsByKeyFactory. A column change
    /// made to only one class would make the two return differently filled objects for the same
    /// row.
    /// </summary>
    internal class Getstorage_server_connectionsByConnectionFactory : IDomainObjectFactory<storage_server_connections>
    {
        public storage_server_connections Construct(IDataReader reader)
        {
            storage_server_connections entity = new storage_server_connections();
            int index = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(index))
                entity.connection = reader.GetString(index);
            index = reader.GetOrdinal("id");
            if (!reader.IsDBNull(index))
                entity.id = reader.GetString(index);
            index = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(index))
                entity.iqn = reader.GetString(index);
            index = reader.GetOrdinal("port");
            if (!reader.IsDBNull(index))
                entity.port = reader.GetString(index);
            index = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(index))
                entity.portal = reader.GetString(index);
            index = reader.GetOrdinal("password");
            if (!reader.IsDBNull(index))
                entity.password = reader.GetString(index);
            index = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(index))
                entity.storage_type = (StorageType)reader.GetInt32(index);
            index = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(index))
                entity.user_name = reader.GetString(index);

            return entity;
        }
    }

    #endregion
}
