/*
 * Turns the current reader row into a storage_server_connections entity for a query by storage
 * pool id. Each of eight named columns is copied only when not DB null, otherwise the entity's
 * default stays, and GetOrdinal throws if any of them is missing from the result set.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class Getstorage_server_connectionsByStoragePoolIdFactory : IDomainObjectFactory<storage_server_connections>
    {
        public storage_server_connections Construct(System.Data.IDataReader reader)
        {

            storage_server_connections storage_server_connectionsEntity = new storage_server_connections();
			int ordinalconnection = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(ordinalconnection))
            {
                storage_server_connectionsEntity.connection = reader.GetString(ordinalconnection);
            }
			int ordinalid = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinalid))
            {
                // id is read with GetString, so the column must be text; a Guid or integer column
                // would make GetString throw.
                storage_server_connectionsEntity.id = reader.GetString(ordinalid);
            }
			int ordinaliqn = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(ordinaliqn))
            {
                storage_server_connectionsEntity.iqn = reader.GetString(ordinaliqn);
            }
			int ordinalport = reader.GetOrdinal("port");
            if (!reader.IsDBNull(ordinalport))
            {
                // port is also read as a string, not a number, and stored as text.
                storage_server_connectionsEntity.port = reader.GetString(ordinalport);
            }
			int ordinalportal = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(ordinalportal))
            {
                storage_server_connectionsEntity.portal = reader.GetString(ordinalportal);
            }
			int ordinalpassword = reader.GetOrdinal("password");
            if (!reader.IsDBNull(ordinalpassword))
            {
                // The password column is copied into the entity as text, exactly as the query
                // returns it.
                storage_server_connectionsEntity.password = reader.GetString(ordinalpassword);
            }
			int ordinalstorage_type = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinalstorage_type))
            {
                // The integer is cast to StorageType without a range check or try/catch, so an
                // undefined value is kept and a non-integer column throws.
                storage_server_connectionsEntity.storage_type = (StorageType)reader.GetInt32(ordinalstorage_type);
            }
			int ordinaluser_name = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(ordinaluser_name))
            {
                storage_server_connectionsEntity.user_name = reader.GetString(ordinaluser_name);
            }
            return storage_server_connectionsEntity;
           
        }
    }

    #endregion
}
