/*
 * Installs a host as a chain of stages: Install calls RunStage once per pass while the stage is
 * before End, and RunStage starts the action for the current stage. Connected, EndTransfer and
 * AddMessage are the callbacks through which the wrapper reports back; they move the shared stage
 * forward and set _executionSucceded. Each stage must therefore have advanced by the time RunStage
 * returns, or Install stops with Error. The stages check and store the host's unique id, upload
 * and run the bootstrap script, fetch, sign and return a certificate request along with the CA
 * file, then run the finish command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using VdcBackendUtils;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    public class VdsInstaller : IVdsInstallCallBack
    {
        /// <summary>
        /// All remote files go into this directory, e.g. /tmp/cert_&lt;guid&gt;.req for the
        /// certificate request.
        /// </summary>
        private const string _remoteDirectory = "/tmp";
        private readonly string _certRequestFileName;
        private readonly string _certRequestFileNameLocal;
        private readonly string _certFileName;
        private readonly string _certFileNameLocal;
        private readonly string _caFileName;
        /// <summary>
        /// Set only by Failed and read through ErrorMessage; null until then.
        /// </summary>
        private string _failedMessage;

        private InstallerMessages _messages;

        /// <summary>
        /// Made once per installer and put into every remote file name, the script name and the
        /// {GUID} argument, keeping each installer's files apart in /tmp.
        /// </summary>
        private Guid _fileGuid;
        private readonly string _certificatesDirectory = "certs";
        private readonly string _requestsDirectory = "requests";
        private VDS _vds;
        protected readonly string _serverName;
        private readonly string _rootPassword;

        private readonly string _remoteBootstrapRunningScriptPath;
        /// <summary>
        /// Read from configuration here and rewritten in the constructor to carry the GUID; only
        /// the remote copy uses the rewritten name.
        /// </summary>
        private readonly string _bootstrapRunningScript = Config.GetValue<string>(ConfigValues.BootstrapInstallerFileName);

        /// <summary>
        /// Prints each dmidecode UUID value followed by '_', then the first eth* MAC address in
        /// sorted order; in the CheckUniqueVds stage AddMessage takes this output as the host's
        /// unique id.
        /// </summary>
        private readonly string _getUniqueIdCommand = "/bin/echo -e `/bin/bash -c  /usr/sbin/dmidecode|/bin/awk ' /UUID/{ print $2; } ' | /usr/bin/tr '\\n' '_' && cat /sys/class/net/eth*/address |/bin/sort | /usr/bin/head --lines=1`";

        /// <summary>
        /// Log label for each stage, filled by the static constructor; CurrentInstallStage throws
        /// KeyNotFoundException for a stage with no entry, such as None.
        /// </summary>
        protected static readonly Dictionary<VdsInstallStages, string> _translatedMessages;
        protected VdsInstallStages _prevInstallStage = VdsInstallStages.Start;
        /// <summary>
        /// RunStage and the callbacks advance this with ++, so stages follow the declaration order
        /// of VdsInstallStages.
        /// </summary>
        protected VdsInstallStages _currentInstallStage = VdsInstallStages.Start;
        /// <summary>
        /// Placeholders are filled once in the constructor; {RunFlag} and {UseTELVATIXRepository} are
        /// filled separately so one template yields both the first and the finish command.
        /// </summary>
        private readonly string _bootStrapInitialCommand = @"chmod +x {vdsInstaller}; {vdsInstaller} -c 'ssl={server_SSL_enabled};management_port={management_port}' -O '{OrganizationName}' {NetConsolePort} -t {utc_time} {UseTELVATIXRepository} {URL1}  {URL2} {vds-server} {GUID} {RunFlag}";
        /// <summary>
        /// Built from the same filled template as the first command, with {RunFlag} set to True and
        /// the repository option removed.
        /// </summary>
        protected readonly string _finishCommand = "";
        protected readonly IVdsInstallWrapper _wrapper = VdsInstallerFactory.CreateVdsInstallWrapper();
        private readonly ICAWrapper _caWrapper = VdsInstallerFactory.CreateCaWrapper();
        /// <summary>
        /// Starts true so Install's first pass does not report a failure; Install clears it before
        /// each RunStage, and only a stage or callback that succeeds sets it again.
        /// </summary>
        protected bool _executionSucceded = true;

        static VdsInstaller()
        {
            _translatedMessages = new Dictionary<VdsInstallStages, string>();
            _translatedMessages.Add(VdsInstallStages.Start, "Starting Host installation");
            _translatedMessages.Add(VdsInstallStages.ConnectToServer, "Connecting to Host");
            _translatedMessages.Add(VdsInstallStages.CheckUniqueVds, "Get the unique vds id");
            _translatedMessages.Add(VdsInstallStages.UploadScript, "Upload Installation script to Host");
            _translatedMessages.Add(VdsInstallStages.RunScript, "Running first installation script on Host");
            _translatedMessages.Add(VdsInstallStages.DownloadCertificateRequest, "Downloading certificate request from Host");
            _translatedMessages.Add(VdsInstallStages.UploadSignedCertificate,"Upload signed sertificate to Host");
            _translatedMessages.Add(VdsInstallStages.UploadCA, "Upload Cerficate Autority to Host");
            _translatedMessages.Add(VdsInstallStages.SignCertificateRequest, "Sign certificate request and generate certificate");
            _translatedMessages.Add(VdsInstallStages.FinishCommand , "Running second installation script on Host");
            _translatedMessages.Add(VdsInstallStages.End, "Host installation complete");
            _translatedMessages.Add(VdsInstallStages.Error, "Error during Host installation");
        }

        public VdsInstaller(VDS vds, string rootPassword)
        {
            _vds = vds;
            _messages = new InstallerMessages(vds.vds_id);
            _fileGuid = Guid.NewGuid();
            _certFileNameLocal = "cert.pem";

            _certRequestFileName = String.Format("cert_{0}.req", _fileGuid);
            _certFileName = String.Format("cert_{0}.pem", _fileGuid);
            _caFileName = String.Format("CA_{0}.pem", _fileGuid);

            // Needs at least one dot: "setup.sh" becomes "setup_<guid>.sh", a name with no dot
            // throws, and only the first two parts are kept, so "a.b.c" becomes "a_<guid>.b".
            string[] v = _bootstrapRunningScript.Split('.');

            if (v.Length > 1)
            {
                _bootstrapRunningScript = String.Format("{0}_{1}.{2}", v[0], _fileGuid, v[1]);
            }
            else
            {
                throw new Exception();
            }

            _remoteBootstrapRunningScriptPath = String.Format("{0}/{1}", _remoteDirectory, _bootstrapRunningScript);
            // Runs after _fileGuid and the remote script path are set, since placeholders need
            // both; a subclass override of InitInitialCommand is also called here, before the
            // subclass constructor body.
            _bootStrapInitialCommand = InitInitialCommand(vds, _bootStrapInitialCommand);
            // Copied before {RunFlag} is replaced, so both commands share every other filled
            // value, including the same {utc_time}.
            _finishCommand = _bootStrapInitialCommand;
            _bootStrapInitialCommand = _bootStrapInitialCommand.Replace("{RunFlag}", "False");
            _finishCommand = _finishCommand.Replace("{RunFlag}", "True");

            _bootStrapInitialCommand = _bootStrapInitialCommand.Replace("{UseTELVATIXRepository}", string.Format("-u {0}", Config.GetValue<bool>(ConfigValues.UseTELVATIXRepositoryRPMs) ? "True" : "False"));
            _finishCommand = _finishCommand.Replace("{UseTELVATIXRepository}", string.Empty);
            _serverName = vds.host_name;
            _rootPassword = rootPassword;
            // Registers this object as the target of the wrapper's callbacks, which drive the
            // stage changes.
            _wrapper.InitCallback(this);
			// Prefixing the host name gives each host its own local certificate name, e.g. host1
			// gives host1cert.pem, used by both signing and the upload.
			_certFileNameLocal = _serverName + _certFileNameLocal;
        }

        /// <summary>
        /// Each placeholder is filled by a plain Replace, so one missing from the template is
        /// ignored; configuration is read on every call and bool values appear as True or False.
        /// </summary>
        protected virtual string InitInitialCommand(VDS vds, string initialCommand)
        {
            initialCommand = initialCommand.Replace("{vdsInstaller}", _remoteBootstrapRunningScriptPath);
            initialCommand = initialCommand.Replace("{vds-server}", vds.host_name);
            initialCommand = initialCommand.Replace("{URL1}", Config.GetValue<string>(ConfigValues.BLLEntryPoint));
            initialCommand = initialCommand.Replace("{URL2}", Config.GetValue<string>(ConfigValues.VDSProxyEntrypoint));
            initialCommand = initialCommand.Replace("{GUID}", _fileGuid.ToString());
            initialCommand = initialCommand.Replace("{server_SSL_enabled}", Config.GetValue<bool>(ConfigValues.SSLEnabled).ToString());
            initialCommand = initialCommand.Replace("{OrganizationName}", HandleOrganizationNameString(Config.GetValue<string>(ConfigValues.OrganizationName)));
            initialCommand = initialCommand.Replace("{utc_time}", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss"));
            initialCommand = initialCommand.Replace("{management_port}", vds.port.ToString());

            // An empty or missing network controller port drops the option; otherwise it becomes
            // "-n " followed by the configured value.
            if (String.IsNullOrEmpty(Config.GetValue<string>(ConfigValues.UseNetworkControllerPort)))
            {
                initialCommand = initialCommand.Replace("{NetConsolePort}", "");
            }
            else
            {
                initialCommand = initialCommand.Replace("{NetConsolePort}", String.Format("-n {0}", Config.GetValue<string>(ConfigValues.UseNetworkControllerPort)));
            }

            return initialCommand;
        }

        /// <summary>
        /// The name goes inside single quotes in the shell command, where a backslash stays as it
        /// is, so each quote closes the quoting, adds an escaped quote and opens it again.
        /// </summary>
        private string HandleOrganizationNameString(string oName)
        {
            // Example: a'b becomes a'\''b, which the shell reads back as a'b.
            oName = oName.Replace(@"'", @"'\''");
            return oName;
        }

        internal string ErrorMessage
        {
            get { return _failedMessage; }
        }

        protected string CurrentInstallStage
        {
            get { return _translatedMessages[_currentInstallStage]; }
        }

        /// <summary>
        /// Returns true only when the loop reaches End without the stage being set to Error.
        /// </summary>
        public bool Install()
        {
            _prevInstallStage = VdsInstallStages.None;
            _currentInstallStage = VdsInstallStages.Start;
            while (_currentInstallStage < VdsInstallStages.End)
            {
                //check last operation success
                if (!_executionSucceded)
                {
                    // A stage whose action or callback failed ends the run on the next pass.
                    QLogger.Instance.ErrorFormat("Installation of {0}. Operation failure. (Stage: {1})", _serverName, CurrentInstallStage);
                    _currentInstallStage = VdsInstallStages.Error;
                    break;
                }

                //no change in stage:
                if (_currentInstallStage == _prevInstallStage)
                {
                    // Nothing advanced the stage during the last RunStage, e.g. a script printed
                    // only ordinary lines and never the OK marker, so the run stops instead of
                    // repeating the stage.
                    _executionSucceded = false;
                    QLogger.Instance.ErrorFormat("Installation of {0}. No meaningful response recieved from Host. (Stage: {1})", _serverName, CurrentInstallStage);
                    _currentInstallStage = VdsInstallStages.Error;
                    break;
                }

                // Cleared so the stage must report success anew; prev is recorded so the next pass
                // can detect a lack of progress.
                _executionSucceded = false;

                _prevInstallStage = _currentInstallStage;

                RunStage();
            }

            return _currentInstallStage != VdsInstallStages.Error;
        }

        protected virtual void RunStage()
        {
            // Subclasses log their own line for each stage, so this line is written only for the
            // base type.
            if (GetType() == typeof(VdsInstaller))
            {
                QLogger.Instance.InfoFormat("Installation of {0}. Executing installation stage. (Stage: {1})", _serverName, CurrentInstallStage);
            }

            switch (_currentInstallStage)
            {
                case VdsInstallStages.Start:
                    // Start has no remote action and advances at once.
                    _currentInstallStage++;
                    _executionSucceded = true;
                    break;
                case VdsInstallStages.ConnectToServer:
                    // The stage advances in Connected; the return value only sets the success
                    // flag.
                    _executionSucceded = _wrapper.ConnectToServer(_serverName, _rootPassword);
                    break;
                case VdsInstallStages.CheckUniqueVds:
                    // The reply arrives through AddMessage, which checks and stores the id and
                    // advances the stage.
                    _wrapper.RunSSHCommand(_getUniqueIdCommand);
                    break;
                case VdsInstallStages.UploadScript:
                    // Uploads the script under its configured name to the GUID-bearing remote
                    // path; EndTransfer advances the stage.
                    _executionSucceded = _wrapper.UploadFile(Path.Combine(Config.GetValue<string>(ConfigValues.VdsInstalationFilesLocation), Config.GetValue<string>(ConfigValues.BootstrapInstallerFileName)), _remoteBootstrapRunningScriptPath);
                    break;
                case VdsInstallStages.RunScript:
                    QLogger.Instance.InfoFormat("Installation of {0}. Sending SSH Command {1}. (Stage: {2})", _serverName, _bootStrapInitialCommand, CurrentInstallStage);
                    // Advances only when AddMessage sees the OK marker; a FAIL marker leaves the
                    // flag false.
                    _wrapper.RunSSHCommand(_bootStrapInitialCommand);
                    break;
                case VdsInstallStages.DownloadCertificateRequest:
                    {
                        // Backslash-separated local path, unlike the forward slashes used for the
                        // signed certificate path.
                        // Mono: '\' is no separator on Linux; Path.Combine joins with the platform's (a
                        // backslash on Windows, as before).
                        string target = Path.Combine(Config.GetValue<string>(ConfigValues.CABaseDirectory), _requestsDirectory, _certRequestFileName);
                        // Success and the next stage come only from EndTransfer; without that
                        // callback the stage does not advance and Install stops.
                        _wrapper.DownloadFile(String.Format("{0}/{1}", _remoteDirectory, _certRequestFileName), target);
                        break;
                    }
                case VdsInstallStages.SignCertificateRequest:
                    // Validity is given in days as years times 365, e.g. 5 years gives 1825 days;
                    // this stage runs locally and advances itself.
                    _executionSucceded = _caWrapper.SignCertificateRequest(_certRequestFileName, Config.GetValue<int>(ConfigValues.VdsCertificateValidityInYears) * 365, _certFileNameLocal);
                    if (_executionSucceded)
                    {
                        // Mono: joined by Path.Combine, as the download target above.
                        string src = Path.Combine(Config.GetValue<string>(ConfigValues.CABaseDirectory), _requestsDirectory, _certRequestFileName);
                        // A request file that cannot be deleted is only logged, so the install
                        // continues once signing has succeeded.
                        try
                        {
                            File.Delete(src);
                        }
                        catch (Exception ex)
                        {
                            QLogger.Instance.ErrorFormat("Installation of {0}. Could not delete certificate request file from: {1}. error: {2}. (Stage: {3}", _serverName, src, ex.Message, CurrentInstallStage);
                        }

                        // Advanced here and not in a callback, because signing reports back
                        // through its return value.
                        _currentInstallStage++;
                    }

                    break;
                case VdsInstallStages.UploadSignedCertificate:
                    // Uploads the file under the local certificate name passed to signing, e.g.
                    // <CABaseDirectory>/certs/host1cert.pem, to /tmp/cert_<guid>.pem; EndTransfer
                    // advances the stage.
                    string path = String.Format("{0}/{1}/{2}", Config.GetValue<string>(ConfigValues.CABaseDirectory), _certificatesDirectory, _certFileNameLocal);
                    _wrapper.UploadFile(path, String.Format("{0}/{1}", _remoteDirectory, _certFileName));
                    break;
                case VdsInstallStages.UploadCA:
                    string cerPath = Config.GetValue<string>(ConfigValues.CACertificatePath);
                    // The CA file goes to /tmp/CA_<guid>.pem; as with the other transfers,
                    // EndTransfer advances the stage.
                    _wrapper.UploadFile(cerPath, String.Format("{0}/{1}", _remoteDirectory, _caFileName));
                    break;
                case VdsInstallStages.FinishCommand:
                    QLogger.Instance.InfoFormat("Installation of {0}. Sending SSH Command {1}. (Stage: {2})", _serverName, _finishCommand, CurrentInstallStage);
                    // The second script run; as with RunScript, only the OK marker seen by
                    // AddMessage moves the stage on.
                    _wrapper.RunSSHCommand(_finishCommand);
                    break;
            }
        }

        /// <summary>
        /// Sorts each message from the host by content: the OK or FAIL marker decides the two
        /// script stages, and any other message counts as success for the current stage without
        /// advancing it, except in CheckUniqueVds, where it is taken as the unique id.
        /// </summary>
        public void AddMessage(string message)
        {
            // Matched anywhere in the message, ignoring case; outside the two script stages the
            // marker falls through and is handled as an ordinary message.
            if (message.IndexOf("<BSTRAP component='RHEV_INSTALL' status='OK'/>", StringComparison.OrdinalIgnoreCase) != -1)
            {
                if (_currentInstallStage == VdsInstallStages.RunScript || _currentInstallStage == VdsInstallStages.FinishCommand)
                {
                    _executionSucceded = true;

                    QLogger.Instance.InfoFormat("Installation of {0}. Recieved message: {1}. Stage completed. (Stage: {2})", _serverName, message, CurrentInstallStage);

                    _messages.AddMessage(message);
                    _currentInstallStage++;
                    return;
                }
            }

            if (message.IndexOf("<BSTRAP component='RHEV_INSTALL' status='FAIL'/>", StringComparison.OrdinalIgnoreCase) != -1)
            {
                if (_currentInstallStage == VdsInstallStages.RunScript || _currentInstallStage == VdsInstallStages.FinishCommand)
                {
                    // The stage is left as it is, so on its next pass Install sees the false flag
                    // and stops with Error.
                    _executionSucceded = false;

                    QLogger.Instance.ErrorFormat("Installation of {0}. Recieved message: {1}. Error occured. (Stage: {2})", _serverName, message, CurrentInstallStage);

                    _messages.AddMessage(message);
                    return;
                }
            }

            QLogger.Instance.InfoFormat("Installation of {0}. Recieved message: {1}. FYI. (Stage: {2})", _serverName, message, CurrentInstallStage);
            // An ordinary message marks success but does not advance, so a stage that gets only
            // such messages still fails the no-progress check in Install.
            _executionSucceded = true;

            //validate output of the first command - unique id
            if (_currentInstallStage == VdsInstallStages.CheckUniqueVds)
            {
                // The first message in this stage is the id; on success the stage advances, so
                // later lines are handled as ordinary messages.
                _executionSucceded = InsertUniqueId(message);

                if (!_executionSucceded)
                {
                    // In this stage the raw output is not recorded, only this failure text.
                    _messages.AddMessage(string.Format("Failed to install host {0}, host already exists", _serverName));
                    return;
                }
            }
            else
            {
                _messages.AddMessage(message);
            }
        }

        /// <summary>
        /// Example: id U1_M1 gives the prefix U1; a host stored with unique id U1 gets U1_M1, so
        /// the uniqueness check that follows finds it. With no '_' after the first character the
        /// whole id is the prefix, and nothing is updated.
        /// </summary>
        public static void UpdateUniqueId(string id)
        {
            string firstMacAddress = id.IndexOf('_') > 0 ? id.Substring(0, id.IndexOf('_')) : id;
            var hostList = DbFacade.Instance.GetVdsByUniqueId(firstMacAddress);
            if (hostList.Count > 0 && id != firstMacAddress)
            {
                // Only the first matching host is updated.
                hostList[0].UniqueId = id;
                DbFacade.Instance.UpdateVdsStatic(hostList[0].StaticData);
            }
        }

        private bool InsertUniqueId(string message)
        {
            // Trim drops surrounding whitespace such as the trailing newline of the command
            // output.
            string uniqueId = message.Trim();
            UpdateUniqueId(uniqueId);
            // Reinstalling the same host passes, since only other hosts with this id count as
            // duplicates.
            if (IsVdsUnique(_vds.vds_id, uniqueId))
            {
                QLogger.Instance.InfoFormat("Installation of {0}. Assigning unique id {1} to Host. (Stage: {2})", _serverName, uniqueId, CurrentInstallStage);
                _vds.UniqueId = uniqueId;
                DbFacade.Instance.UpdateVdsStatic(_vds.StaticData);
                _currentInstallStage++;
                return true;
            }
            else
            {
                QLogger.Instance.ErrorFormat("Installation of {0}. Host with unique id {1} is already present in system. (Stage: {2})", _serverName, uniqueId, CurrentInstallStage);
                return false;
            }
        }

        private bool IsVdsUnique(int vds_id, string uniqueIdToCheck)
        {
            var hostLists = DbFacade.Instance.GetVdsByUniqueId(uniqueIdToCheck);
            // True when no host, or only the host with this vds_id, has the id.
            return hostLists.Where(a => a.vds_id != vds_id).Count() == 0;
        }

        #region IVdsInstallCallBack Members

        /// <summary>
        /// In any stage other than ConnectToServer or Error, the call is out of order and fails the
        /// install.
        /// </summary>
        public void Connected()
        {
            if (_currentInstallStage == VdsInstallStages.ConnectToServer)
            {
                QLogger.Instance.InfoFormat("Installation of {0}. Successfully connected to server ssh. (Stage: {1})", _serverName, CurrentInstallStage);
                _currentInstallStage++;
                _executionSucceded = true;
            }
            else if (_currentInstallStage != VdsInstallStages.Error)
            {
                QLogger.Instance.WarnFormat("Installation of {0}. Illegal stage to connect to Host. (Stage: {1})", _serverName, CurrentInstallStage);
                _currentInstallStage = VdsInstallStages.Error;
            }
        }

        /// <summary>
        /// Completes each of the four file transfer stages; a transfer callback in any other stage
        /// sets Error.
        /// </summary>
        public void EndTransfer()
        {
            if (_currentInstallStage == VdsInstallStages.UploadScript || _currentInstallStage == VdsInstallStages.DownloadCertificateRequest || _currentInstallStage == VdsInstallStages.UploadSignedCertificate || _currentInstallStage == VdsInstallStages.UploadCA)
            {
                QLogger.Instance.InfoFormat("Installation of {0}. successfully done sftp operation ( Stage: {1})", _serverName, _translatedMessages[_currentInstallStage]);
                _currentInstallStage++;
                _executionSucceded = true;
            }
            else if (_currentInstallStage != VdsInstallStages.Error)
            {
                QLogger.Instance.WarnFormat("Installation of {0}. Illegal stage for sftp operation. (Stage: {1})", _serverName, CurrentInstallStage);
                _currentInstallStage = VdsInstallStages.Error;
            }
        }

        /// <summary>
        /// Records the error only; neither the stage nor the success flag changes, so it does not
        /// end the install by itself.
        /// </summary>
        public void AddError(string error)
        {
            QLogger.Instance.ErrorFormat("Installation of {0}. Error: {1}. (Stage: {2})", _serverName, error, CurrentInstallStage);
            _messages.AddMessage(error);
        }

        /// <summary>
        /// No callback moves the stage out of Error, so Install returns false; the text is kept for
        /// ErrorMessage.
        /// </summary>
        public void Failed(string error)
        {
            QLogger.Instance.ErrorFormat("Installation of {0}. Installation error in {1}. (Stage: {2})", _serverName, error, CurrentInstallStage);
            _messages.AddMessage(error);
            _currentInstallStage = VdsInstallStages.Error;
            _failedMessage = error;
        }
        #endregion
    }
}
