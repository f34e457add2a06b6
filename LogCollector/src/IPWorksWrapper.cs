/*
 * Wraps an SSH command client (Sexec) and an SFTP client (Sftp) for one server, exposing logon,
 * command execution, download and upload as calls that return bool and report their outcome
 * through a callback instead of throwing. The SFTP session copies its user, credentials, host and
 * timeout from the command client, so ConnectToServer or ConnectToServerKey has to succeed before
 * a transfer. While a command or transfer blocks, a one second timer pumps both components' events
 * so their handlers can log output and errors. InitCallback must be called before any other
 * method.
 */
using System;
using System.Net.Sockets;
using System.Timers;
using nsoftware.IPWorksSSH;

namespace LogCollector
{
    class IPWorksWrapper
    {
        private IOutputCallBack _callback;

        /// <summary>
        /// Severity tags matching the ones the collectors write, so wrapper and collector messages
        /// share one format.
        /// </summary>
        private const string ERROR = "ERROR";
        private const string INFO = "INFO";

        private readonly Sexec _exec = new Sexec();
        private readonly Sftp _sFtp = new Sftp();
        private string _runTimeLicense = "YOUR_IPWORKS_SSH_RUNTIME_LICENSE";
        /// <summary>
        /// Fires every 1000 ms, but only while enabled around a blocking Execute, Download or
        /// Upload.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(1000);
        private ServerInfo mVdsInfo;

        internal IPWorksWrapper(ServerInfo vdsInfo)
        {
            _timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            //-----------------------------
            // Initialize the callback
            //-----------------------------

            _exec.RuntimeLicense = _runTimeLicense;
            _sFtp.RuntimeLicense = _runTimeLicense;

            _exec.OnStdout += new Sexec.OnStdoutHandler(_exec_OnStdout);
            _exec.OnStderr += new Sexec.OnStderrHandler(_exec_OnStderr);
            _exec.OnSSHServerAuthentication += new Sexec.OnSSHServerAuthenticationHandler(_exec_OnSSHServerAuthentication);

            _sFtp.OnSSHServerAuthentication += new Sftp.OnSSHServerAuthenticationHandler(_sFtp_OnSSHServerAuthentication);
            _sFtp.OnEndTransfer += new Sftp.OnEndTransferHandler(_sFtp_OnEndTransfer);
            _sFtp.OnError += new Sftp.OnErrorHandler(_sFtp_OnError);

            mVdsInfo = vdsInfo;
        }

        public void InitCallback(IOutputCallBack callback)
        {
            _callback  = callback;
        }

        /// <summary>
        /// Runs on a timer thread; DoEvents lets each component dispatch pending events, such as
        /// stdout text, while its blocking call is still running.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _exec.DoEvents();
                _sFtp.DoEvents();
            }
            // try catch, since we need to process events in the configured intervals
            catch (Exception ex)
            {
                _callback.output(String.Format("{0}: Failed {1}", ERROR, ex.Message ?? ex.ToString()));
            }
        }

        //-----------------------------
        // Handle events
        //------------------------------

        private void _sFtp_OnError(object sender, SftpErrorEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Description))
            {
                _callback.output(String.Format("ERROR: SFTP error: {0}", e.Description));
            }
            else
            {
                _callback.output(String.Format("{0}: SFTP failed", ERROR));
            }
        }

        private void _sFtp_OnSSHServerAuthentication(object sender, SftpSSHServerAuthenticationEventArgs e)
        {
            e.Accept = true;
            _callback.output(String.Format("{0}: SFTP Connected to {1}", INFO, mVdsInfo.server_host_name));
        }

        private void _exec_OnSSHServerAuthentication(object sender, SexecSSHServerAuthenticationEventArgs e)
        {
            e.Accept = true;
            _callback.output(String.Format("{0}: SSH Connected to {1}", INFO,mVdsInfo.server_host_name));
        }

        private void _sFtp_OnEndTransfer(object sender, SftpEndTransferEventArgs e)
        {
            _callback.output(String.Format("{0}: End transfer ...", INFO));
        }

        /// <summary>
        /// Text of two characters or fewer is dropped: "$ " is ignored while "No such file" is
        /// logged; empty text logs the event object itself.
        /// </summary>
        private void _exec_OnStderr(object sender, SexecStderrEventArgs e)
        {
            const int MAX_LEN = 2;
            //it will print at the end the prompt of the remote machine so check the strings that are longer than 2
            if (!String.IsNullOrEmpty(e.Text))
            {
                if (e.Text.Length > MAX_LEN)
                {
                    _callback.output(String.Format("{0}: SSH error: {1}", ERROR, e.Text));
                }
            }
            else
            {
                _callback.output(String.Format("{0}: {1}", ERROR, e.ToString()));
            }
        }

        /// <summary>
        /// Remote stdout is forwarded unchanged, without a severity tag; the collector's callback
        /// still adds its own prefix.
        /// </summary>
        private void _exec_OnStdout(object sender, SexecStdoutEventArgs e)
        {
            _callback.output(e.Text);
        }

        //-----------------------------
        // Private Methodes
        //-----------------------------
        private void _ConnectToFtpServer()
        {
            // Opens the SFTP session only when none is open, copying timeout, auth mode, user and
            // the password or certificate from the command client, then logs on to the same host
            // on port 22. Any other auth mode throws, and the calling transfer method catches and
            // logs it.
            if (!_sFtp.Connected)
            {
                //---------------------------------
                // Connect to the SSH File Transfer Server
                //---------------------------------
                _sFtp.Timeout = _exec.Timeout;
                // The two auth mode enums are converted by numeric value.
                _sFtp.SSHAuthMode = (SftpSSHAuthModes)_exec.SSHAuthMode;
                _sFtp.SSHUser = _exec.SSHUser;
                if (SftpSSHAuthModes.amPassword == _sFtp.SSHAuthMode)
                {
                    _sFtp.SSHPassword = _exec.SSHPassword;
                }
                else if (_sFtp.SSHAuthMode == SftpSSHAuthModes.amPublicKey)
                {
                    _sFtp.SSHCert = _exec.SSHCert;
                }
                else
                {
                    throw (new Exception("Unsupported SFTP authentication method " + _sFtp.SSHAuthMode));
                }

                _sFtp.SSHLogon(_exec.SSHHost, 22);
            }            
        }

        /// <summary>
        /// If a session is already open nothing is done and true is returned, so new credentials
        /// are not applied to it. Logon errors are logged with the host name and reported as false.
        /// </summary>
        public bool ConnectToServer(string user, string password, int timeOut)
        {
            bool retValue = true;
            try
            {
                if (!_exec.Connected)
                {
                    //---------------------------------
                    // Connect to the SSH Server
                    //---------------------------------
                    _exec.SSHAuthMode = SexecSSHAuthModes.amPassword;
                    _exec.SSHUser = user;
                    _exec.SSHPassword = password;
                    _exec.Timeout = timeOut;
                    _exec.SSHLogon(mVdsInfo.server_host_name, 22);
                }
            }
            catch (Exception ex)
            {            
                _callback.output(String.Format("{0}: Failed connecting {1}: {2}",ERROR, mVdsInfo.server_host_name ,ex.Message ?? ex.ToString()));
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Same flow as ConnectToServer, but logs on as root with a certificate loaded from keyFile
        /// as a PFX file unlocked by keyFilePass.
        /// </summary>
        public bool ConnectToServerKey(string keyFile, string keyFilePass ,int timeOut)
        {
            bool retValue = true;
            try
            {
                if (!_exec.Connected)
                {
                    //---------------------------------
                    // Connect to the SSH Server
                    //---------------------------------
                    _exec.SSHUser = "root";
                    _exec.SSHAuthMode = SexecSSHAuthModes.amPublicKey;

                    _exec.SSHCert = new nsoftware.IPWorksSSH.Certificate(nsoftware.IPWorksSSH.CertStoreTypes.cstPFXFile
                                                               , keyFile
                                                               , keyFilePass
                                                               , "");  

                    _exec.Timeout = timeOut;
                    _exec.SSHLogon(mVdsInfo.server_host_name, 22);
                }
            }
            catch (Exception ex)
            {            
                _callback.output(String.Format("{0}: Failed connecting {1}: {2}",ERROR, mVdsInfo.server_host_name ,ex.Message ?? ex.ToString()));
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Logs off the command session, then the SFTP session; an exception from the first skips
        /// the second.
        /// </summary>
        public void disconnect()
        {
            try
            {
                if (_exec.Connected)
                {
                    _exec.SSHLogoff();
                    _callback.output(String.Format("{0}: SSH Disconnected from {1}", INFO, mVdsInfo.server_host_name));
                }

                if (_sFtp.Connected)
                {
                    _sFtp.SSHLogoff();
                    _callback.output(String.Format("{0}: SFTP Disconnected from {1}", INFO,mVdsInfo.server_host_name));
                }
            }
            catch (Exception ex)
            {
                _callback.output(String.Format("{0}: Failed disconnecting {1}: {2}", ERROR, mVdsInfo.server_host_name, ex.Message ?? ex.ToString()));
            }
        }

        /// <summary>
        /// Success here means Execute returned without throwing; the command's output arrives
        /// through the stdout and stderr handlers while the timer runs.
        /// </summary>
        public bool RunSSHCommand(string command)
        {
            bool retValue = true;
            try
            {
                _timer.Enabled  = true;
                _exec.Execute(command);
                _timer.Enabled = false;
            }
            catch (Exception ex)
            {
                _callback.output(String.Format("{0}: Failed running SSH command {1}", ERROR, ex.Message ?? ex.ToString()));
                retValue = false;
            }
            return retValue;
        }
        
        /// <summary>
        /// Opens SFTP if needed and copies the remote source to the local destination, replacing
        /// any existing local file.
        /// </summary>
        public bool DownloadFile(string source, string destination)
        {
            bool retValue = true;
            try
            {
                _ConnectToFtpServer();

                _sFtp.LocalFile = destination;
                _sFtp.RemoteFile = source;
                _sFtp.Overwrite = true;
                _callback.output(String.Format("{0}: Downloading remote file {1}", INFO, _sFtp.RemoteFile));

                _timer.Enabled =  true;
                _sFtp.Download();
                _timer.Enabled = false;
            }
            catch (Exception ex)
            {
                _callback.output(String.Format("{0}: Failed downloading file {1}", ERROR, ex.Message ?? ex.ToString()));
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Unlike DownloadFile this starts from false and first checks that the local source
        /// exists, logging and returning false when it does not.
        /// </summary>
        public bool UploadFile(string source, string destination)
        {
            bool retValue = false;
            if (System.IO.File.Exists(source))
            {
                try
                {
                    _ConnectToFtpServer();

                    _sFtp.LocalFile = source;
                    _sFtp.RemoteFile = destination;
                    _sFtp.Overwrite = true;
                    _timer.Enabled = true;
                    _sFtp.Upload();
                    _timer.Enabled = false;
                    retValue = true;
                }
                catch (Exception ex)
                {
                    _callback.output(String.Format("{0}: Failed uploading file {1}", ERROR, ex.Message ?? ex.ToString()));
                }
            }
            else
            {
                _callback.output(String.Format("{0}: Failed Upload failed. File: {1} not exist",ERROR,source));
            }
            return retValue;
        }

    }
}
