// Stand-in for Tamir.SharpSsh's SshBase (the real library is not served): one SSH logon to a host
// as a user, by password and/or private key files, handed on to SSH.NET.
using System.Collections.Generic;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public abstract class SshBase
    {
        private readonly List<PrivateKeyFile> _identities = new List<PrivateKeyFile>();

        protected SshBase(string sftpHost, string user)
        {
            Host = sftpHost;
            Username = user;
            Port = 22;
        }

        public string Host { get; private set; }

        public string Username { get; private set; }

        public int Port { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Adds a private key file (OpenSSH/PEM) for the logon; passphrase may be null for a plain key.
        /// </summary>
        public void AddIdentityFile(string privateKeyFile, string passphrase)
        {
            _identities.Add(string.IsNullOrEmpty(passphrase) ? new PrivateKeyFile(privateKeyFile) : new PrivateKeyFile(privateKeyFile, passphrase));
        }

        public void Connect()
        {
            Connect(Port);
        }

        public void Connect(int port)
        {
            var methods = new List<AuthenticationMethod>();
            if (_identities.Count > 0)
            {
                methods.Add(new PrivateKeyAuthenticationMethod(Username, _identities.ToArray()));
            }
            if (Password != null)
            {
                methods.Add(new PasswordAuthenticationMethod(Username, Password));
            }
            ConnectSession(new ConnectionInfo(Host, port, Username, methods.ToArray()));
        }

        protected abstract void ConnectSession(ConnectionInfo connectionInfo);

        public abstract bool Connected { get; }

        public abstract void Close();
    }
}
