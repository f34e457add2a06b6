/*
 * Reinstalls or upgrades an oVirt Node host through the base installer's stage sequence. It
 * connects to the server and uploads the chosen ISO from the configured repository path to the
 * node's upload path. It then runs the configured upgrade script over SSH. RunStage handles one
 * stage per call, and stages it does not name just mark success and advance the stage counter.
 */
using VdcDAL;
using VdcUtils;
using System.IO;

namespace VdcBLL
{
    class OVirtInstaller : VdsInstaller
    {

    
        private readonly string _oVirtISOFile;
        /// <summary>
        /// Read once per instance, during field initialisation, before the constructor body runs.
        /// </summary>
        private readonly string runUpgradeCommand = Config.GetValue<string>(ConfigValues.oVirtUpgradeScriptName);

        public OVirtInstaller(VDS vds, string oVirtISOFile)
            :base(vds, null)
        {
            _oVirtISOFile = oVirtISOFile;

            // Replaces the progress texts of the two stages this class handles differently; the
            // other texts come from the base.
            _translatedMessages[VdsInstallStages.UploadScript] = "Upload upgrade ISO to oVirt Node";
            _translatedMessages[VdsInstallStages.RunScript] = "Running upgrade / reinstall script on oVirt Node"; 
        }


        protected override void RunStage()
        {
            switch (_currentInstallStage)
            {
                case VdsInstallStages.Start:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt reinstall/upgrade stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    // The Start stage is handled entirely by the base implementation.
                    base.RunStage();
                    break;
                case VdsInstallStages.ConnectToServer:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt reinstall/upgrade stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    _executionSucceded = _wrapper.ConnectToServer(_serverName);
                    break;
                case VdsInstallStages.UploadScript:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt reinstall/upgrade stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    // The source path combines the repository path with the file name given to the
                    // constructor.
                    _executionSucceded = _wrapper.UploadFile(Path.Combine(Config.GetValue<string>(ConfigValues.oVirtISOsRepositoryPath), _oVirtISOFile), Config.GetValue<string>(ConfigValues.oVirtUploadPath));
                    break;
                case VdsInstallStages.RunScript:
                    QLogger.Instance.InfoFormat("Installation of {0}. Executing oVirt reinstall/upgrade stage. (Stage: {1})", _serverName, CurrentInstallStage);
                    // The command's result is not assigned, so _executionSucceded keeps whatever
                    // value it already held.
                    _wrapper.RunSSHCommand(runUpgradeCommand);
                    break;
                default:
                    _executionSucceded = true;
                    // Only this branch advances _currentInstallStage within this method.
                    _currentInstallStage += 1;
                    break;
            }
        }

    }
}
