// Stand-in for the SSH component's SFTP client (nsoftware.IPWorksSSH.Sftp), part of the small
// replacement in stubs/IPWorksSSH: logs on through SSH.NET by password or public key, tells whether
// RemoteFile exists, downloads RemoteFile to LocalFile and uploads LocalFile to RemoteFile. It raises
// OnSSHServerAuthentication with the host key at logon (refused unless a handler accepts it),
// OnEndTransfer after a transfer and OnError when a transfer fails (the call then throws), on the
// calling thread.
using System;
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace nsoftware.IPWorksSSH
{
    public enum SftpSSHAuthModes
    {
        amPassword,
        amPublicKey
    }

    public class SftpSSHServerAuthenticationEventArgs : EventArgs
    {
        /// <summary>
        /// False unless a handler accepts the host key.
        /// </summary>
        public bool Accept { get; set; }
    }

    public class SftpEndTransferEventArgs : EventArgs
    {
    }

    public class SftpErrorEventArgs : EventArgs
    {
        internal string _Description;

        public string Description
        {
            get { return _Description; }
        }
    }

    public class Sftp : IDisposable
    {
        public delegate void OnSSHServerAuthenticationHandler(object sender, SftpSSHServerAuthenticationEventArgs e);
        public delegate void OnEndTransferHandler(object sender, SftpEndTransferEventArgs e);
        public delegate void OnErrorHandler(object sender, SftpErrorEventArgs e);

        public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication;
        public event OnEndTransferHandler OnEndTransfer;
        public event OnErrorHandler OnError;

        private SftpClient _client;
        private bool _hostKeyRefused;

        /// <summary>
        /// Kept as given; this replacement checks no runtime licence of its own.
        /// </summary>
        public string RuntimeLicense { get; set; }

        /// <summary>
        /// Seconds that a logon or an operation may take; 0 waits without end.
        /// </summary>
        public int Timeout { get; set; }

        public string SSHHost { get; set; }

        public int SSHPort { get; set; } = 22;

        public string SSHUser { get; set; }

        public string SSHPassword { get; set; }

        public Certificate SSHCert { get; set; }

        public SftpSSHAuthModes SSHAuthMode { get; set; }

        public string LocalFile { get; set; }

        public string RemoteFile { get; set; }

        /// <summary>
        /// Whether a transfer may replace the file it writes.
        /// </summary>
        public bool Overwrite { get; set; }

        /// <summary>
        /// Setting false logs off; setting true logs on to SSHHost:SSHPort.
        /// </summary>
        public bool Connected
        {
            get { return _client != null && _client.IsConnected; }
            set
            {
                if (!value)
                {
                    SSHLogoff();
                }
                else if (!Connected)
                {
                    SSHLogon(SSHHost, SSHPort);
                }
            }
        }

        public void SSHLogon(string sshHost, int sshPort)
        {
            SSHLogoff();
            _hostKeyRefused = false;
            SSHHost = sshHost;
            SSHPort = sshPort;
            SftpClient client = null;
            try
            {
                ConnectionInfo info = SshLogon.MakeConnectionInfo(sshHost, sshPort, SSHUser,
                    SSHAuthMode == SftpSSHAuthModes.amPublicKey, SSHPassword, SSHCert, Timeout);
                client = new SftpClient(info);
                if (Timeout > 0)
                {
                    client.OperationTimeout = TimeSpan.FromSeconds(Timeout);
                }
                client.HostKeyReceived += client_HostKeyReceived;
                client.Connect();
                _client = client;
            }
            catch (IPWorksSSHException)
            {
                Dispose(client);
                throw;
            }
            catch (Exception ex)
            {
                Dispose(client);
                // SSH.NET throws a bare SshException when the server refuses the sftp subsystem.
                int code = ex.GetType() == typeof(SshException) ? IPWorksSSHException.SftpRefused : IPWorksSSHException.CodeOf(ex);
                throw new IPWorksSSHSftpException(code, SshLogon.Describe(ex, sshHost, sshPort, _hostKeyRefused), ex);
            }
        }

        private void client_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            SftpSSHServerAuthenticationEventArgs args = new SftpSSHServerAuthenticationEventArgs();
            OnSSHServerAuthenticationHandler handler = OnSSHServerAuthentication;
            if (handler != null)
            {
                handler(this, args);
            }
            e.CanTrust = args.Accept;
            _hostKeyRefused = !args.Accept;
        }

        public void SSHLogoff()
        {
            SftpClient client = _client;
            _client = null;
            Dispose(client);
        }

        public bool FileExists
        {
            get
            {
                CheckConnected();
                try
                {
                    return _client.Exists(RemoteFile);
                }
                catch (Exception ex)
                {
                    throw new IPWorksSSHSftpException(IPWorksSSHException.CodeOf(ex), ex.Message, ex);
                }
            }
        }

        public void Download()
        {
            CheckConnected();
            if (!Overwrite && File.Exists(LocalFile))
            {
                Fail(RemoteFile, LocalFile, new IOException(String.Format("Local file '{0}' exists", LocalFile)));
            }
            try
            {
                using (FileStream local = File.Create(LocalFile))
                {
                    _client.DownloadFile(RemoteFile, local);
                }
            }
            catch (Exception ex)
            {
                if (File.Exists(LocalFile))
                {
                    File.Delete(LocalFile);
                }
                Fail(RemoteFile, LocalFile, ex);
            }
            EndTransfer();
        }

        public void Upload()
        {
            CheckConnected();
            try
            {
                using (FileStream local = File.OpenRead(LocalFile))
                {
                    _client.UploadFile(local, RemoteFile, Overwrite);
                }
            }
            catch (Exception ex)
            {
                Fail(LocalFile, RemoteFile, ex);
            }
            EndTransfer();
        }

        private void CheckConnected()
        {
            if (!Connected)
            {
                throw new IPWorksSSHSftpException(0, "Not logged on", null);
            }
        }

        private void EndTransfer()
        {
            OnEndTransferHandler handler = OnEndTransfer;
            if (handler != null)
            {
                handler(this, new SftpEndTransferEventArgs());
            }
        }

        private void Fail(string source, string destination, Exception ex)
        {
            string description = String.Format("{0} -> {1}: {2}", source, destination, ex.Message);
            OnErrorHandler handler = OnError;
            if (handler != null)
            {
                SftpErrorEventArgs args = new SftpErrorEventArgs();
                args._Description = description;
                handler(this, args);
            }
            throw new IPWorksSSHSftpException(IPWorksSSHException.CodeOf(ex), description, ex);
        }

        /// <summary>
        /// The events are raised inside the calls that cause them, so none waits here.
        /// </summary>
        public void DoEvents()
        {
        }

        public void Dispose()
        {
            SSHLogoff();
        }

        private static void Dispose(BaseClient client)
        {
            if (client == null)
            {
                return;
            }
            try
            {
                if (client.IsConnected)
                {
                    client.Disconnect();
                }
            }
            finally
            {
                client.Dispose();
            }
        }
    }
}
