// Stand-in for Tamir.SharpSsh's SshTransferProtocolBase (the real library is not served): a file
// transfer over an SSH logon, telling its start, progress and end through events.
namespace Tamir.SharpSsh
{
    public delegate void FileTransferEvent(string src, string dst, int transferredBytes, int totalBytes, string message);

    public abstract class SshTransferProtocolBase : SshBase
    {
        protected SshTransferProtocolBase(string sftpHost, string user)
            : base(sftpHost, user)
        {
        }

        public event FileTransferEvent OnTransferStart;
        public event FileTransferEvent OnTransferProgress;
        public event FileTransferEvent OnTransferEnd;

        /// <summary>
        /// Copies the local file fromFilePath to the remote path toFilePath.
        /// </summary>
        public abstract void Put(string fromFilePath, string toFilePath);

        protected void SendStartMessage(string src, string dst, int totalBytes, string msg)
        {
            if (OnTransferStart != null)
                OnTransferStart(src, dst, 0, totalBytes, msg);
        }

        protected void SendProgressMessage(string src, string dst, int transferredBytes, int totalBytes, string msg)
        {
            if (OnTransferProgress != null)
                OnTransferProgress(src, dst, transferredBytes, totalBytes, msg);
        }

        protected void SendEndMessage(string src, string dst, int transferredBytes, int totalBytes, string msg)
        {
            if (OnTransferEnd != null)
                OnTransferEnd(src, dst, transferredBytes, totalBytes, msg);
        }
    }
}
