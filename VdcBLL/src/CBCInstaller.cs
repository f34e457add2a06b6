/*
 * Runs a host installation that reuses the base installer's stage loop and certificate steps, but
 * connects without a root password and runs its own SSH commands in the two script stages.
 * RunStage hands Start and the certificate download, signing and upload stages to the base class.
 * It runs the certificate request command at RunScript and the finish command at FinishCommand,
 * and skips each stage it does not name. Advancing past the two script stages still depends on the
 * base AddMessage seeing the OK marker.
 */
using System;
using VdcBackendUtils;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class CBCInstaller : VdsInstaller
    {
        /// <summary>
        /// Field initializers run before the base constructor, so only the configured prefix and
        /// raw placeholders are stored here; the constructor body fills them.
        /// </summary>
        private readonly string createCertReqCommand =
            Config.GetValue<string>(ConfigValues.CreateCertReqCommand) +
            @" -O '{OrganizationName}' {vds-server} {GUID}";

        private readonly string finishCommandInitial =
            Config.GetValue<string>(ConfigValues.FinishCommandInitial) +
            @" -c 'ssl={server_SSL_enabled}' {GUID} 0";

        /// <summary>
        /// note, no password
        /// </summary>
        public CBCInstaller(VDS vds)
            : base(vds, null)
        {
            // Runs after the base constructor has made the file GUID, so {GUID} here matches the
            // GUID in the remote file names.
            createCertReqCommand = InitInitialCommand(vds, createCertReqCommand);
            finishCommandInitial = InitInitialCommand(vds, finishCommandInitial);
        }

        /// <summary>
        /// The base constructor also calls this override for its own bootstrap template, where
        /// {URL1} becomes "-b " followed by the BLLEntryPoint value; the two templates above
        /// contain no {URL1}.
        /// </summary>
        protected override string InitInitialCommand(VDS vds, string initialCommand)
        {
            initialCommand = initialCommand.Replace("{URL1}", "-b {URL1}");
            initialCommand = base.InitInitialCommand(vds, initialCommand);
            return initialCommand;
        }

        protected override void RunStage()
        {
            switch (_currentInstallStage)
            {
                case VdsInstallStages.Start:
                case VdsInstallStages.DownloadCertificateRequest:
                case VdsInstallStages.SignCertificateRequest:
                case VdsInstallStages.UploadSignedCertificate:
                case VdsInstallStages.UploadCA:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt installation stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    base.RunStage();
                    break;
                case VdsInstallStages.ConnectToServer:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt installation stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    // Only the host name is passed; the return value sets the success flag, while
                    // the stage itself advances in the Connected callback.
                    _executionSucceded = _wrapper.ConnectToServer(_serverName);
                    break;
                case VdsInstallStages.RunScript:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt installation stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    // The stage advances only when AddMessage sees the OK marker in the command's
                    // output.
                    _wrapper.RunSSHCommand(createCertReqCommand);
                    break;
                case VdsInstallStages.FinishCommand:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt installation stage, sending SSH Command {1}. (Stage: {2})", _serverName, finishCommandInitial, CurrentInstallStage);
                    _wrapper.RunSSHCommand(finishCommandInitial);
                    break;
                // Stages not named above, such as CheckUniqueVds and UploadScript, are marked
                // successful and passed over by moving to the next stage.
                default:
                    _executionSucceded = true;
                    _currentInstallStage++;
                    break;
            }
        }
    }
}
