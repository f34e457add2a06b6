// Stand-in for the SSH component's exceptions (nsoftware.IPWorksSSH), part of the small replacement
// in stubs/IPWorksSSH. Code carries the numbers the callers branch on: 1032 authentication failed,
// 1033 the SFTP subsystem was refused, Winsock numbers (10060 timed out, 10061 refused, 11001 host
// not found) for network errors; 0 for any other error. InnerException is the cause.
using System;
using System.Net.Sockets;
using Renci.SshNet.Common;

namespace nsoftware.IPWorksSSH
{
    public class IPWorksSSHException : Exception
    {
        internal const int AuthenticationFailed = 1032;
        internal const int SftpRefused = 1033;
        internal const int TimedOut = 10060;

        private readonly int _code;

        public IPWorksSSHException(int code, string message)
            : this(code, message, null)
        {
        }

        public IPWorksSSHException(int code, string message, Exception innerException)
            : base(message, innerException)
        {
            _code = code;
        }

        public int Code
        {
            get { return _code; }
        }

        /// <summary>
        /// The code that stands for an error of SSH.NET or of the network.
        /// </summary>
        internal static int CodeOf(Exception ex)
        {
            if (ex is SshAuthenticationException)
            {
                return AuthenticationFailed;
            }
            if (ex is SocketException)
            {
                return (int)((SocketException)ex).SocketErrorCode;
            }
            if (ex is SshOperationTimeoutException)
            {
                return TimedOut;
            }
            return 0;
        }
    }

    public class IPWorksSSHSexecException : IPWorksSSHException
    {
        public IPWorksSSHSexecException(int code, string message, Exception innerException)
            : base(code, message, innerException)
        {
        }
    }

    public class IPWorksSSHSftpException : IPWorksSSHException
    {
        public IPWorksSSHSftpException(int code, string message, Exception innerException)
            : base(code, message, innerException)
        {
        }
    }
}
