/*
 * Editable wrapper for a storage server connection that Create turns back into a record. The
 * Password setter encrypts any non-empty value with ConnectionId as the key. Create then passes
 * the stored value through PSCmdlet.GetEncryptedValue with the same id before copying all fields
 * into a new record.
 */
using System;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    [Serializable]
    public class CLIStorageServerConnection : CLIStorage
    {
        private string _password;
        #region Constructors
        
        internal CLIStorageServerConnection(VdcDAL.storage_server_connections storage_server_connections)
        {            
            // ConnectionId must be assigned before Password below, because the Password setter
            // uses it as the encryption key.
            ConnectionId = storage_server_connections.id;
            Connection = storage_server_connections.connection;
            Iqn = storage_server_connections.iqn;
            UserName = storage_server_connections.user_name;
            // Goes through the setter, so a non-empty record password is stored in its encrypted
            // form rather than as received.
            Password = storage_server_connections.password;
            Type = storage_server_connections.storage_type;
            Port = storage_server_connections.port;
            Portal = storage_server_connections.portal;
            
        }
        public static VdcDAL.storage_server_connections Create(CLIStorageServerConnection connection)
        {
            string password = connection.Password;            
            if (!String.IsNullOrEmpty(password))
            {
                password = PSCmdlet.GetEncryptedValue(connection.Password, connection.ConnectionId);

            }

            // StorageDomainId and DataCenterId are not carried into the new record.
            VdcDAL.storage_server_connections conn = new VdcDAL.storage_server_connections
            {
                connection = connection.Connection,
                id = connection.ConnectionId,
                iqn = connection.Iqn,
                password = password,
                port = connection.Port,                
                portal = connection.Portal,
                storage_type = connection.Type,
                user_name = connection.UserName
            };

            return conn;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Only the constructor sets this, which fixes the key the Password setter uses.
        /// </summary>
        public string ConnectionId { get; private set; }

        public string Connection { get; set; }

        public string Iqn { get; set; }

        public string UserName { get; set; }

        public string Password
        {
            get { return _password; }
            set {
                // Null and empty values are kept as given; for example, setting "" stores ""
                // rather than an encrypted value.
                if (string.IsNullOrEmpty(value))
                {
                    _password = value;
                }
                else
                {
                    _password = UI.Common.ClientSideEncryptionUtils.Encrypt(value, ConnectionId);
                }
            }
        }

        public VdcDAL.StorageType Type { get; set; }

        public string Port { get; set; }

        public string Portal { get; set; }

        public Guid StorageDomainId { get; set; }

        public Guid DataCenterId { get; set; }

        #endregion
    }
}
