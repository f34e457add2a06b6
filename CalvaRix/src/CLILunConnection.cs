/*
 * Read-only snapshot of one storage server connection, used for the connections listed under a
 * LUN. The constructor copies every field once and the private setters keep them fixed afterwards.
 * The password is kept exactly as received, with none of the encryption that
 * CLIStorageServerConnection applies.
 */
using System;

namespace CalvaRix
{
    [Serializable]
    public class CLILunConnection : CLIStorage
    {
        #region Constructors

        internal CLILunConnection(VdcDAL.storage_server_connections LunConn)
        {
            Connection = LunConn.connection;
            Id = LunConn.id;
            Iqn = LunConn.iqn;
            Port = LunConn.port;
            Portal = LunConn.portal;
            StorageType = LunConn.storage_type;
            UserName = LunConn.user_name;
            Password = LunConn.password;
        }

        #endregion Constructors

        #region Public Properties

        public string Connection { get; private set; }

        public string Id { get; private set; }

        public string Iqn { get; private set; }

        public string Port { get; private set; }

        public string Portal { get; private set; }

        public VdcDAL.StorageType StorageType { get; private set; }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        #endregion Public Properties
    }
}
