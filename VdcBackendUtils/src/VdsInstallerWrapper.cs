/*
 * Wraps SSH command execution, SFTP transfers and CA certificate signing behind small interfaces,
 * with a static factory choosing the IPWorks SSH and OpenSSL-script implementations. The SSH
 * wrapper holds one command-execution session and one SFTP session to the same host. It reports
 * every outcome through a single registered callback. Callers must call InitCallback before
 * connecting, connect with one of the ConnectToServer overloads, and then run commands or transfer
 * files. The CA wrapper runs a batch script from the configured CA directory and waits a bounded
 * time for it to finish.
 */
using System;
using System.IO;
using nsoftware.IPWorksSSH;
using VdcUtils;

namespace VdcBackendUtils;

/// <summary>
/// Callers get the concrete SSH and CA implementations only from here, so they depend only on the
/// interfaces.
/// </summary>
public static class VdsInstallerFactory
{
    public static IVdsInstallWrapper CreateVdsInstallWrapper()
    {
        return new IPWorksInstallWrapper();
    }

    public static ICAWrapper CreateCaWrapper()
    {
        return new OpenSslCAWrapper();
    }
}

/// <summary>
/// Each operation returns true on success; on false, the reason has already been sent to the
/// registered callback's Failed method.
/// </summary>
public interface IVdsInstallWrapper
{
    void InitCallback(IVdsInstallCallBack callback);
    bool ConnectToServer(string server, string certPath, string password);
    bool ConnectToServer(string server, string rootPassword);
    bool ConnectToServer(string server);
    bool RunSSHCommand(string command);
    bool DownloadFile(string source, string destination);
    bool UploadFile(string source, string destination);
}

/// <summary>
/// The execution and SFTP components connect independently, and each connect or credential step is
/// skipped for a component that is already connected. During blocking calls, a timer pumps both
/// components' events.
/// </summary>
public class IPWorksInstallWrapper : IVdsInstallWrapper
{
    private readonly Sexec _exec = new Sexec();
    private readonly Sftp _sFtp = new Sftp();
    private string _runTimeLicense = "YOUR_IPWORKS_SSH_RUNTIME_LICENSE";
    /// <summary>
    /// Fires every 1000 ms, but only while a command or transfer is running, so that queued output
    /// and transfer events are dispatched.
    /// </summary>
    private System.Timers.Timer _timer = new System.Timers.Timer(1000);
    private IVdsInstallCallBack _callback;

    /// <summary>
    /// All event handlers dereference _callback, so InitCallback must run before any connection or
    /// transfer raises an event.
    /// </summary>
    public IPWorksInstallWrapper()
    {
        _timer.Elapsed += _timer_Elapsed;
        _exec.RuntimeLicense = _runTimeLicense;
        // The inactivity timeout comes from configuration in seconds; only the execution component
        // gets one here.
        _exec.Timeout = Config.GetValue<int>(ConfigValues.SSHInactivityTimoutSeconds);
        _exec.OnStdout += _exec_OnStdout;
        _exec.OnStderr += _exec_OnStderr;
        _exec.OnSSHServerAuthentication += _exec_OnSSHServerAuthentication;
        _sFtp.RuntimeLicense = _runTimeLicense;
        _sFtp.OnSSHServerAuthentication += _sFtp_OnSSHServerAuthentication;
        _sFtp.OnEndTransfer += _sFtp_OnEndTransfer;
        _sFtp.OnError += _sFtp_OnError;
    }

    /// <summary>
    /// An exception from either pump goes to Failed rather than escaping on the timer thread.
    /// </summary>
    private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            _exec.DoEvents();
            _sFtp.DoEvents();
        }
        catch (Exception ex)
        {
            _callback.Failed(ex.Message ?? ex.ToString());
        }
    }

    /// <summary>
    /// Uses a generic message when the component gives no description, so the callback always
    /// receives non-empty error text.
    /// </summary>
    private void _sFtp_OnError(object sender, SftpErrorEventArgs e)
    {
        if (!String.IsNullOrEmpty(e.Description))
        {
            _callback.AddError(e.Description);
        }
        else
        {
            _callback.AddError("Ftp failed");
        }
    }

    private void _sFtp_OnSSHServerAuthentication(object sender, SftpSSHServerAuthenticationEventArgs e)
    {
        e.Accept = true;
    }

    private void _exec_OnSSHServerAuthentication(object sender, SexecSSHServerAuthenticationEventArgs e)
    {
        // The hash for known hosts are changed after closing SSH session with Linux servers , so the fingerprint configuration is deprecated
        _callback.AddMessage(string.Format("<BSTRAP component='RHEV_INSTALL' status='OK' message='Connected to Host {0} with SSH Key Fingerprint: {1}'/>", _exec.SSHHost, e.Fingerprint));
        // The server key is accepted here, and the fingerprint is passed on in the status message
        // above. Connected is raised only by this execution-session handler, not by the SFTP one.
        e.Accept = true;
        _callback.Connected();
    }

    private void _sFtp_OnEndTransfer(object sender, SftpEndTransferEventArgs e)
    {
        _callback.EndTransfer();
    }

    private void _exec_OnStderr(object sender, SexecStderrEventArgs e)
    {
        if (!String.IsNullOrEmpty(e.Text))
        {
            // Stderr chunks of one or two characters are dropped, which filters out stray line
            // breaks. An empty chunk still reports the event object's text.
            if (e.Text.Length > 2)
            {
                _callback.AddError(e.Text);
            }
        }
        else
        {
            _callback.AddError(e.ToString());
        }
    }

    private void _exec_OnStdout(object sender, SexecStdoutEventArgs e)
    {
        _callback.AddMessage(e.Text);
    }

    /// <summary>
    /// Loads the client key, sets public-key authentication on any component not yet connected,
    /// then logs in. If the certificate can't be read, no connection is attempted.
    /// </summary>
    public bool ConnectToServer(string server, string certPath, string password)
    {
        var certMgr = new Certmgr();
        var certStoreType = CertStoreTypes.cstPFXFile;
        // The store type follows the extension of the configured certificate file name, not
        // certPath. A name ending in .pem loads as a PEM key file; anything else loads as PFX.
        if (Config.GetValue<string>(ConfigValues.CertificateFileName).EndsWith(".pem"))
        {
            //See: http://www.nsoftware.com/support/Support/CertstoreTypes.aspx
            //For more details
            certStoreType = CertStoreTypes.cstPEMKeyFile;
        }

        try
        {
            //Get certificate from disk
            certMgr.Cert = new Certificate(certStoreType, certPath, password, String.Empty);
        }
        catch (Exception e)
        {
            _callback.Failed(e.Message ?? e.ToString());
            return false;
        }

        if (!_exec.Connected)
        {
            _exec.SSHCert = certMgr.Cert;
            _exec.SSHAuthMode = SexecSSHAuthModes.amPublicKey;
        }

        if (!_sFtp.Connected)
        {
            _sFtp.SSHCert = certMgr.Cert;
            _sFtp.SSHAuthMode = SftpSSHAuthModes.amPublicKey;
        }

        return _do_connect(server);
    }

    /// <summary>
    /// Uses the configured certificate file and password, so the PEM/PFX choice and the loaded file
    /// refer to the same name.
    /// </summary>
    public bool ConnectToServer(string server)
    {
        return ConnectToServer(server, Config.GetValue<string>(ConfigValues.CertificateFileName), Config.GetValue<string>(ConfigValues.CertificatePassword));
    }

    /// <summary>
    /// Only the SFTP component is switched to password mode here; the execution component just
    /// receives the password.
    /// </summary>
    public bool ConnectToServer(string server, string rootPassword)
    {
        if (!_exec.Connected)
        {
            _exec.SSHPassword = rootPassword;
        }

        if (!_sFtp.Connected)
        {
            _sFtp.SSHAuthMode = SftpSSHAuthModes.amPassword;
            _sFtp.SSHPassword = rootPassword;
        }

        return _do_connect(server);
    }

    /// <summary>
    /// Both components log in as root on port 22. Execution logs in first, so its errors surface
    /// before the SFTP login starts.
    /// </summary>
    private bool _do_connect(string server)
    {
        var result = true;
        try
        {
            if (!_exec.Connected)
            {
                _exec.SSHUser = "root";
                _exec.SSHLogon(server, 22);
            }

            if (!_sFtp.Connected)
            {
                _sFtp.SSHUser = "root";
                _sFtp.SSHLogon(server, 22);
            }
        }
        catch (IPWorksSSHSexecException ex)
        {
            // Both components are marked disconnected, so a later connect attempt retries both
            // logins instead of reusing one half-open session.
            _sFtp.Connected = false;
            _exec.Connected = false;
            switch (ex.Code)
            {
                // Maps the execution component's error codes to readable messages: 1032 becomes a
                // password failure, and 10060, 11001 and 11004 become an unreachable host. For
                // 10061, the inner exception's message is passed through.
                case 1032:
                    _callback.Failed("Password authentication failed");
                    break;
                case 10060:
                case 11001:
                case 11004:
                    _callback.Failed(String.Format("Host {0} is unreachable", server));
                    break;
                case 10061:
                    _callback.Failed(ex.InnerException.Message);
                    break;
                default:
                    //unexpected error
                    _callback.Failed(ex.Message ?? ex.ToString());
                    break;
            }
            result = false;
        }
        catch (IPWorksSSHSftpException ex)
        {
            _sFtp.Connected = false;
            _exec.Connected = false;
            var errorCode = ex.Code;
            // Code 1033 from the SFTP login is reported as a disabled SFTP server; other codes
            // pass their own message.
            if (errorCode == 1033)
            {
                _callback.Failed("Could not connect to SFTP server, please check that SFTP server is enabled");
            }
            else
            {
                _callback.Failed(ex.Message ?? ex.ToString());
            }
            result = false;
        }
        catch (Exception ex)
        {
            _callback.Failed(ex.Message ?? ex.ToString());
            result = false;
        }
        return result;
    }

    public bool RunSSHCommand(string command)
    {
        bool result = true;
        try
        {
            // Execute blocks until the command finishes, and meanwhile the timer pumps its stdout
            // and stderr events to the callback.
            _timer.Enabled = true;
            _exec.Execute(command);
            _timer.Enabled = false;
        }
        catch (Exception ex)
        {
            _callback.Failed(ex.Message ?? ex.ToString());
            result = false;
        }
        return result;
    }

    public bool DownloadFile(string source, string destination)
    {
        bool result = true;
        try
        {
            // Existing local files are overwritten. The remote file's existence is checked first,
            // so a missing source is reported by name instead of as a transfer error.
            _sFtp.LocalFile = destination;
            _sFtp.RemoteFile = source;
            _sFtp.Overwrite = true;
            if (_sFtp.FileExists)
            {
                _timer.Enabled = true;
                _sFtp.Download();
                _timer.Enabled = false;
            }
            else
            {
                _callback.Failed(string.Format("Download failed. File: {0} not exist", source));
                result = false;
            }
        }
        catch (Exception ex)
        {
            _callback.Failed(ex.Message ?? ex.ToString());
            result = false;
        }
        return result;
    }

    //This function needs the file path to be always be relative to the uploading machine
    public bool UploadFile(string source, string destination)
    {
        // Starts as false and becomes true only after Upload returns, so both a missing local file
        // and a failed transfer return false.
        bool result = false;
        if (File.Exists(source))
        {
            try
            {
                _sFtp.LocalFile = source;
                _sFtp.RemoteFile = destination;
                _sFtp.Overwrite = true;
                _timer.Enabled = true;
                _sFtp.Upload();
                _timer.Enabled = false;
                result = true;
            }
            catch (Exception ex)
            {
                _callback.Failed(ex.Message ?? ex.ToString());
            }
        }
        else
        {
            _callback.Failed(string.Format("Upload failed. File: {0} not exist", source));
        }
        return result;
    }

    public void InitCallback(IVdsInstallCallBack callback)
    {
        _callback = callback;
    }

}

public interface IVdsInstallCallBack
{
    void AddMessage(string message);

    void Connected();

    void EndTransfer();

    void AddError(string error);

    void Failed(string error);
}

public interface ICAWrapper
{
    bool SignCertificateRequest(string requestFileName, int days, string signedCertificateFileName);
}

public class OpenSslCAWrapper : ICAWrapper
{
    /// <summary>
    /// The script is looked up in the configured CA base directory; that directory is also passed
    /// to it as a quoted argument.
    /// </summary>
    private const string SignRequestFileName = "SignReq.bat";
    private readonly string _path = Config.GetValue<string>(ConfigValues.CABaseDirectory);

    /// <summary>
    /// Returns true only when the script exists and exits with code 0 within 15 seconds. Failures
    /// are logged rather than sent to a callback.
    /// </summary>
    public bool SignCertificateRequest(string requestFileName, int days, string signedCertificateFileName)
    {
        bool result = false;
        var signScriptPath = Path.Combine(_path, SignRequestFileName);
        // The start time is set one day before the current local time. It is formatted as twelve
        // digits plus a trailing literal Z, because Z is not a .NET format specifier.
        var yesterday = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0));
        var formattedDateTime = yesterday.ToString(@"yyMMddHHmmssZ");
        // Argument order is request file, output certificate file, validity days, quoted CA
        // directory, start time. Only the directory is quoted, so the file names must not contain
        // spaces.
        var arguments = string.Format(@"{0} {1} {2} ""{3}"" {4}",
            requestFileName, signedCertificateFileName, days, Config.GetValue<string>(ConfigValues.CABaseDirectory), formattedDateTime);
        if (File.Exists(signScriptPath))
        {
            System.Diagnostics.Process signRequestProcess = System.Diagnostics.Process.Start(signScriptPath, arguments);
            // After the wait, HasExited tells a timeout apart from completion, and ExitCode is
            // read only once the process has exited.
            signRequestProcess.WaitForExit(15000); //15 Seconds
            if (!signRequestProcess.HasExited)
            {
                //Kill the process
                signRequestProcess.Kill();
                QLogger.Instance.Error("Sign Certificate request script killed on timeout");
            }
            else if (signRequestProcess.ExitCode != 0)
            {
                QLogger.Instance.Error("Sign Certificate request failed");
            }
            else
            {
                result = true;
            }
        }
        else
        {
            QLogger.Instance.ErrorFormat("Sign certificate request file '{0}' not found", signScriptPath);
            result = false;
        }
        return result;
    }
}
