/*
 * Approves a host that is waiting for manual approval, or whose install failed, and moves it to
 * the Unassigned status. Validation accepts only an existing oVirtNode host in PendingApproval or
 * InstallFailed, and only then runs the inherited install checks. The
 * ManualHostApproveTriggerInstall setting decides whether approval first runs the install flow
 * inherited from InstallVdsCommand or simply counts as succeeded. A private field records which
 * step failed, so the audit log can tell an install failure from a failure after install.
 */
namespace VdcBLL
{
    using VdcCommon.Errors;
    using VdcCommon.VDSCommands;
    using VdcCommon.VdcAction;
    using VdcDAL;
    using VdcDAL.DbBroker;
    using VdcDAL.DbBroker.AuditLogHandling;
    using VdcUtils;

    /// <summary>
    /// This command used for manuall approve, of hosts in "pending state".
    /// After the host is approved, it cann be used as any other host in the system.
    /// </summary>
    [NonTransactiveCommand]
    internal class ApproveVdsCommand : InstallVdsCommand
    {
        /// <summary>
        /// Failure audit type chosen by ApproveVds: VDS_INSTALL_FAILED while the install step runs,
        /// then USER_APPROVE_VDS_FAILED once that step has passed.
        /// </summary>
        private AuditLogType _failureLogTypeValue;

        protected override void ExecuteCommand()
        {
            // ApproveVds sets Succeeded: a failed install step leaves it false.
            this.ApproveVds(this.Vds);
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vds == null)
            {
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_MANUAL_APPROVE_CAN_APPROVE_ONLY_EXISTING.ToString());
                returnValue = false;
            }
            else if (this.Vds.vds_type != VDSType.oVirtNode)
            {
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_MANUAL_APPROVE_CAN_APPROVE_ONLY_POWER_CLIENT.ToString());
                returnValue = false;
            }
            else if (Vds.status != VDSStatus.PendingApproval && Vds.status != VDSStatus.InstallFailed)
            {
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_MANUAL_APPROVE_CAN_APPROVE_ONLY_PENDING.ToString());
                returnValue = false;
            }

            // The else-if chain adds at most one message, and the inherited install checks are
            // skipped when any of these checks fails.
            if (!returnValue)
            {
                return false;
            }
            return base.CanDoAction();
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    // Only the install-failure case copies the installer's error text into the log
                    // entry as FailedInstallMessage.
                    if (_failureLogTypeValue == AuditLogType.VDS_INSTALL_FAILED)
                    {
                        AddCustomValue("FailedInstallMessage", _vdsInstaller.ErrorMessage);
                    }

                    return _failureLogTypeValue;
                }
                return AuditLogType.USER_APPROVE_VDS;
            }
        }

        internal ApproveVdsCommand(ApproveVdsParameters parameters)
            : base(parameters)
        {
        }

        public void ApproveVds(VDS vds)
        {
            _failureLogTypeValue = AuditLogType.VDS_INSTALL_FAILED;
            // When true, approval runs the inherited install flow, which sets Succeeded itself;
            // when false, approval succeeds without installing.
            bool installHost = Config.GetValue<bool>(ConfigValues.ManualHostApproveTriggerInstall);
            if (installHost)
            {
                base.ExecuteCommand();                
            }
            else
            {
                Succeeded = true;
            }
            if (Succeeded)
            {
                _failureLogTypeValue = AuditLogType.USER_APPROVE_VDS_FAILED;  
                // The status change to Unassigned runs only after the install step passed or was
                // skipped, and its return value is not read.
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus, new SetVdsStatusVDSCommandParameters(vds.vds_id, VDSStatus.Unassigned));
            }
        }
    }
}
