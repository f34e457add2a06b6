/*
 * Shuts a VM down gracefully through the host when the guest can take it, and otherwise hands the
 * VM to a normal StopVm action. Validation comes from StopVmCommandBase, with shutdown-specific
 * messages added on failure. The audit entry also depends on the base class's SuspendedVm flag.
 */
#region

using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdsBroker;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcUtils;

#endregion

namespace VdcBLL
{
    /// <summary>
    /// This Command shutdown a VM that has been specified by uuid of the VDS as well as the VM id
    /// </summary>
    internal class ShutdownVmCommand : StopVmCommandBase
    {
        internal ShutdownVmCommand(ShutdownVmParameters shutdownVmParamsData)
            : base(shutdownVmParamsData)
        {
        }

        /// <summary>
        /// Uses as, so it yields null when Parameters is of another type; Perform reads
        /// WaitBeforeShutdown through it.
        /// </summary>
        private ShutdownVmParameters ShutdownVmParamsData
        {
            get { return Parameters as ShutdownVmParameters; }
        }

        /// <summary>
        /// The suspend audit types are used when the base class reports SuspendedVm; otherwise
        /// shutdown types are used.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (SuspendedVm)
                {
                    return Succeeded ? AuditLogType.USER_SUSPEND_VM : AuditLogType.USER_FAILED_SUSPEND_VM;
                }
                return Succeeded ? AuditLogType.USER_INITIATED_SHUTDOWN_VM : AuditLogType.USER_FAILED_SHUTDOWN_VM;
            }
        }

        protected override bool CanDoAction()
        {
            // The base checks decide the result; this override only appends the shutdown and
            // VM-type messages after the base messages when those checks fail.
            bool isValid = base.CanDoAction();
            if (!isValid)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_SHUTDOWN_VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return isValid;
        }

        protected override void Perform()
        {
            QLogger.Instance.DebugFormat("VmHandler.cs:ShutdownVmCommand:Perform: entered (Desktop {0}).", Vm.vm_name);
            // The agent version is refreshed before shutdownVmByAcpi is computed, and that test
            // reads Vm.HasAgent.
            VmHandler.UpdateVmGuestAgentVersion(Vm);
            // A graceful shutdown needs status Up and also either ACPI enabled, where a null
            // setting counts as off, or a guest agent.
            bool shutdownVmByAcpi = Vm.status == VMStatus.Up && (Vm.acpi_enable.GetValueOrDefault(false) || Vm.HasAgent);

            if (shutdownVmByAcpi)
            {
                QLogger.Instance.DebugFormat(
                    "VmHandler.cs:ShutdownVmCommand:Perform: sending shutdown command for Desktop {0}.",
                    Vm.vm_name);
                // With WaitBeforeShutdown set, the delay comes from the VmGracefulShutdownTimeout
                // setting; otherwise it is 0.
                int secondsToWaitBeforeShutdown = ShutdownVmParamsData.WaitBeforeShutdown ? Config.GetValue<int>(ConfigValues.VmGracefulShutdownTimeout): 0;

                ActionReturnValue =
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DestroyVm,
                                                                   new DestroyVmVDSCommandParameters
                                                                       (VdsId,
                                                                        VmId,
                                                                        false,
                                                                        true,
                                                                        secondsToWaitBeforeShutdown)).ReturnValue;
            }
            else
            {
                // This command's own log entry is suppressed. StopVm then runs with the caller's
                // session id, and its result is not checked.
                CommandShouldBeLogged = false;
                QLogger.Instance.DebugFormat(
                    "VmHandler.cs:ShutdownVmCommand:Perform: Cannot shutdown Desktop {0}, status is not up. Stopping instead.",
                    Vm.vm_name);
                var stopVmParams = new StopVmParameters(VmId, StopVmTypeEnum.NORMAL);
                stopVmParams.SessionId = Parameters.SessionId;
                Backend.Instance.RunAction(VdcActionType.StopVm, stopVmParams);
            }
            // Succeeded is set on both paths, whatever the host or StopVm returned.
            Succeeded = true;
        }
    }
}
