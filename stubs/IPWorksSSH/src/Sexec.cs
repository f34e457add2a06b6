// Stand-in for the SSH component's remote execution client (nsoftware.IPWorksSSH.Sexec), part of
// the small replacement in stubs/IPWorksSSH: logs on through SSH.NET by password or public key,
// runs a command and raises OnStdout/OnStderr with its output as it arrives, and
// OnSSHServerAuthentication with the host key at logon (the key is refused unless a handler
// accepts it). The events are raised on the calling thread, inside SSHLogon and Execute.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace nsoftware.IPWorksSSH
{
    public enum SexecSSHAuthModes
    {
        amPassword,
        amPublicKey
    }

    public class SexecStdoutEventArgs : EventArgs
    {
        internal byte[] _TextB;

        public string Text
        {
            get { return Encoding.UTF8.GetString(_TextB); }
        }
    }

    public class SexecStderrEventArgs : EventArgs
    {
        internal byte[] _TextB;

        public string Text
        {
            get { return Encoding.UTF8.GetString(_TextB); }
        }
    }

    public class SexecSSHServerAuthenticationEventArgs : EventArgs
    {
        internal string _Fingerprint;

        public string Fingerprint
        {
            get { return _Fingerprint; }
        }

        /// <summary>
        /// False unless a handler accepts the host key.
        /// </summary>
        public bool Accept { get; set; }
    }

    public class Sexec : IDisposable
    {
        public delegate void OnStdoutHandler(object sender, SexecStdoutEventArgs e);
        public delegate void OnStderrHandler(object sender, SexecStderrEventArgs e);
        public delegate void OnSSHServerAuthenticationHandler(object sender, SexecSSHServerAuthenticationEventArgs e);

        public event OnStdoutHandler OnStdout;
        public event OnStderrHandler OnStderr;
        public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication;

        private SshClient _client;
        private bool _hostKeyRefused;

        /// <summary>
        /// Kept as given; this replacement checks no runtime licence of its own.
        /// </summary>
        public string RuntimeLicense { get; set; }

        /// <summary>
        /// Seconds that a logon or a command may take; 0 waits without end.
        /// </summary>
        public int Timeout { get; set; }

        public string SSHHost { get; set; }

        public int SSHPort { get; set; } = 22;

        public string SSHUser { get; set; }

        public string SSHPassword { get; set; }

        public Certificate SSHCert { get; set; }

        public SexecSSHAuthModes SSHAuthMode { get; set; }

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
            SshClient client = null;
            try
            {
                client = new SshClient(SshLogon.MakeConnectionInfo(sshHost, sshPort, SSHUser,
                    SSHAuthMode == SexecSSHAuthModes.amPublicKey, SSHPassword, SSHCert, Timeout));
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
                throw new IPWorksSSHSexecException(IPWorksSSHException.CodeOf(ex), SshLogon.Describe(ex, sshHost, sshPort, _hostKeyRefused), ex);
            }
        }

        private void client_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            SexecSSHServerAuthenticationEventArgs args = new SexecSSHServerAuthenticationEventArgs();
            args._Fingerprint = SshLogon.Fingerprint(e);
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
            SshClient client = _client;
            _client = null;
            Dispose(client);
        }

        /// <summary>
        /// Runs command and returns when it ends; its output is raised as OnStdout and OnStderr
        /// while it runs.
        /// </summary>
        public void Execute(string command)
        {
            if (!Connected)
            {
                throw new IPWorksSSHSexecException(0, "Not logged on", null);
            }
            try
            {
                using (SshCommand cmd = _client.CreateCommand(command))
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    IAsyncResult execution = cmd.BeginExecute();
                    while (!execution.IsCompleted)
                    {
                        RaiseOutput(cmd);
                        if (Timeout > 0 && watch.Elapsed.TotalSeconds > Timeout)
                        {
                            cmd.CancelAsync();
                            throw new IPWorksSSHSexecException(IPWorksSSHException.TimedOut, String.Format("Command timed out after {0} seconds", Timeout), null);
                        }
                        execution.AsyncWaitHandle.WaitOne(50);
                    }
                    // EndExecute reads what is left of the output into its result, so it is raised first.
                    RaiseOutput(cmd);
                    cmd.EndExecute(execution);
                }
            }
            catch (IPWorksSSHException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new IPWorksSSHSexecException(IPWorksSSHException.CodeOf(ex), ex.Message, ex);
            }
        }

        private void RaiseOutput(SshCommand cmd)
        {
            byte[] text = ReadAvailable(cmd.OutputStream);
            if (text != null && OnStdout != null)
            {
                SexecStdoutEventArgs args = new SexecStdoutEventArgs();
                args._TextB = text;
                OnStdout(this, args);
            }
            text = ReadAvailable(cmd.ExtendedOutputStream);
            if (text != null && OnStderr != null)
            {
                SexecStderrEventArgs args = new SexecStderrEventArgs();
                args._TextB = text;
                OnStderr(this, args);
            }
        }

        private static byte[] ReadAvailable(Stream stream)
        {
            int available = (int)stream.Length;
            if (available <= 0)
            {
                return null;
            }
            byte[] buffer = new byte[available];
            int read = stream.Read(buffer, 0, available);
            if (read < available)
            {
                Array.Resize(ref buffer, read);
            }
            return buffer;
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
