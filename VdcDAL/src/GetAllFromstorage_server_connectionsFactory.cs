using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete domain object factory, for the
    /// 'GetAllFromstorage_server_connectionsFactory' stored procedure, being wrapped by the
    /// 'storage_server_connections' Repository. It enables strong-type single row
    /// construction. Please use it for constructing a single object.
    /// Use GetAllFromstorage_server_connectionsSelectionFactory.ConstructSelectCommand, for getting
    /// a list of objects.
    /// </summary>
    internal class GetAllFromstorage_server_connectionsFactory : IDomainObjectFactory<storage_server_connections>
    {
        /// <summary>
        /// Constructs the storage_server_connections business entity from IDataReader
        /// </summary>
        /// <returns>
        /// The storage_server_connections business entity instance
        /// </returns>
        public storage_server_connections Construct(IDataReader reader)
        {
            // Each column is looked up by name, so the row may list its columns in any order, but
            // a missing column makes GetOrdinal throw.
            storage_server_connections result = new storage_server_connections();
            int ordinal = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(ordinal))
            {
                // A NULL column leaves the property at its default instead of throwing from
                // GetString.
                result.connection = reader.GetString(ordinal);
            }
            int ordinalId = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinalId))
            {
                // id is read as a string, so the column must be a character type; a
                // uniqueidentifier column would fail the cast.
                result.id = reader.GetString(ordinalId);
            }
            int ordinalIqn = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(ordinalIqn))
            {
                result.iqn = reader.GetString(ordinalIqn);
            }
            int ordinalPort = reader.GetOrdinal("port");
            if (!reader.IsDBNull(ordinalPort))
            {
                // port is read as text, not as a number.
                result.port = reader.GetString(ordinalPort);
            }
            int ordinalPortal = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(ordinalPortal))
            {
                result.portal = reader.GetString(ordinalPortal);
            }
            int ordinalPassword = reader.GetOrdinal("password");
            if (!reader.IsDBNull(ordinalPassword))
            {
                result.password = reader.GetString(ordinalPassword);
            }
            int ordinal_storage_type = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinal_storage_type))
            {
                // The stored integer is cast straight to StorageType without a range check, so an
                // undefined value becomes an unnamed enum value.
                result.storage_type = (StorageType)reader.GetInt32(ordinal_storage_type);
            }
            int ordinalUser_name = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(ordinalUser_name))
            {
                result.user_name = reader.GetString(ordinalUser_name);
            }
            return result;
        }
    }
}
