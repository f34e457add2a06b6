// Stand-in for Tamir.SharpSsh's Sftp (the real library is not served): SFTP uploads to a host,
// handed on to SSH.NET's SftpClient.
using System.IO;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class Sftp : SshTransferProtocolBase
    {
        private SftpClient _client;

        public Sftp(string sftpHost, string user)
            : base(sftpHost, user)
        {
        }

        protected override void ConnectSession(ConnectionInfo connectionInfo)
        {
            var client = new SftpClient(connectionInfo);
            client.Connect();
            _client = client;
        }

        public override bool Connected
        {
            get { return _client != null && _client.IsConnected; }
        }

        public override void Put(string fromFilePath, string toFilePath)
        {
            using (var stream = new FileStream(fromFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int total = (int)stream.Length;
                SendStartMessage(fromFilePath, toFilePath, total, "Starting transfer.");
                _client.UploadFile(stream, toFilePath, true,
                    uploaded => SendProgressMessage(fromFilePath, toFilePath, (int)uploaded, total, "In progress."));
                SendEndMessage(fromFilePath, toFilePath, total, total, "Transfer completed.");
            }
        }

        public override void Close()
        {
            if (_client != null)
            {
                _client.Disconnect();
                _client.Dispose();
                _client = null;
            }
        }
    }
}
