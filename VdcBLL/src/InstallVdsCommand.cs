/*
 * Installs software on a host, choosing the installer by host type, then sets the host's status to
 * show the result. VDS hosts get a VdsInstaller with the root password. PowerClient and oVirtNode
 * hosts are first set to Installing; an oVirtNode on reinstall or upgrade gets an OVirtInstaller
 * with an ISO file, and the rest get a CBCInstaller. A failed install stores the installer's error
 * text for the log and sets InstallFailed, while a successful one sets Reboot. VDS hosts and
 * reinstalled oVirtNodes then wait for reboot, and other PowerClient and oVirtNode hosts are set
 * to NonResponsive from a thread-pool work item.
 */
namespace VdcBLL
{
    using System;
    using System.Threading;
    using VdcCommon.VdcAction;
    using VdcCommon.VDSCommands;
    using VdcDAL;
    using VdcDAL.DbBroker.AuditLogHandling;
    using VdcUtils;

    /// <summary>
    /// Command that will do all operation needed for install host.
    /// </summary>
    [NonTransactiveCommand]
    internal class InstallVdsCommand : VdsCommand
    {
        /// <summary>
        /// Vdc installer for this VDS.
        /// </summary>
        protected VdsInstaller _vdsInstaller;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallVdsCommand"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        internal InstallVdsCommand(InstallVdsParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The as cast yields null when Parameters is not an InstallVdsParameters.
        /// </summary>
        private InstallVdsParameters InstallVdsParametersData
        {
            get { return Parameters as InstallVdsParameters; }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (Succeeded)
                {
                    return AuditLogType.VDS_INSTALL;
                }
                return AuditLogType.VDS_INSTALL_FAILED;
            }
        }

        /// <summary>
        /// The main flow to install host.
        /// </summary>
        protected override void ExecuteCommand()
        {
            if (Vds != null)
            {
                if (Vds.vds_type == VDSType.VDS)
                {
                    this._vdsInstaller = new VdsInstaller(Vds, InstallVdsParametersData.RootPassword);
                }
                else if (Vds.vds_type == VDSType.PowerClient || Vds.vds_type == VDSType.oVirtNode)
                {
                    QLogger.Instance.ErrorFormat("Before Installation {0}, Powerclient/oVirtNode case: setting status to installing", Thread.CurrentThread.ManagedThreadId);
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.SetVdsStatus, new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.Installing));

                    if (InstallVdsParametersData.IsReinstallOrUpgrade && Vds.vds_type == VDSType.oVirtNode)
                    {
                        this._vdsInstaller = new OVirtInstaller(Vds, InstallVdsParametersData.oVirtIsoFile);
                    }
                    else
                    {
                        this._vdsInstaller = new CBCInstaller(Vds);
                    }
                }

                QLogger.Instance.InfoFormat("Before Installation {0}", Thread.CurrentThread.ManagedThreadId);

                // Install's return value becomes the command's result and decides which status is
                // set below.
                this.Succeeded = this._vdsInstaller.Install();

                QLogger.Instance.InfoFormat("After Installation {0}", Thread.CurrentThread.ManagedThreadId);

                if (!this.Succeeded)
                {
                    this.AddCustomValue("FailedInstallMessage", this._vdsInstaller.ErrorMessage);

                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.SetVdsStatus,
                        new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.InstallFailed));

                    return;
                }

                Backend.Instance.ResourceManager.RunVdsCommand(
                       VDSCommandType.SetVdsStatus,
                       new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.Reboot));

                // These hosts wait for the reboot through RunSleepOnReboot and return before the
                // work item below is queued.
                if (Vds.vds_type == VDSType.VDS
                    || (Vds.vds_type == VDSType.oVirtNode && InstallVdsParametersData.IsReinstallOrUpgrade))
                {
                    this.RunSleepOnReboot();

                    return;
                }

                if (Vds.vds_type == VDSType.PowerClient || Vds.vds_type == VDSType.oVirtNode)
                {
                    // The NonResponsive status is set on a thread-pool thread, so ExecuteCommand
                    // returns without waiting for it.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CBCSetStatus));
                }
            }
        }

        /// <summary>
        /// Thread-pool callback; stateInfo is null because the work item is queued without a state
        /// object.
        /// </summary>
        private void CBCSetStatus(Object stateInfo)
        {
            Backend.Instance.ResourceManager.RunVdsCommand(
                      VDSCommandType.SetVdsStatus,
                      new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.NonResponsive));
        }
    }
}
