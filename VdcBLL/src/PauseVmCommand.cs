/*
 * Pauses a running VM through the host's Pause command. The static CanPauseVm holds the validation
 * and takes any VM id and message list; CanDoAction passes it this command's VM id and its own
 * message list.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdsBroker;

using VdcCommon;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class PauseVmCommand : VmOperationCommandBase
    {
        internal PauseVmCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
        }

        protected override void Perform()
        {
            // When the VM is not up nothing is sent, Succeeded is left unchanged, and
            // ActionReturnValue carries the VM's current status instead of a host result.
            if (VM.isStatusUp(Vm.status))
            {
                ActionReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.Pause, new PauseVDSCommandParameters(VdsId, VmId)).ReturnValue;
                Succeeded = true;
            }
            else
            {
                ActionReturnValue = Vm.status;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_PAUSE_VM : AuditLogType.USER_FAILED_PAUSE_VM; }
        }

        /// <summary>
        /// Reads the VM fresh from the database and stops at the first failure: a missing VM, the
        /// Unknown, ImageIllegal or ImageLocked statuses, then any status that VM.isStatusUp
        /// rejects. On failure the generic pause and VM-type messages follow the specific one in
        /// the list.
        /// </summary>
        public static bool CanPauseVm(System.Guid vmId, List<string> message)
        {
            bool isValid = true;
            VM vm =
                DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            if (vm == null)
            {
                isValid = false;
                message.Add(VdcBllMessages.ERROR_CANNOT_INVOKE_COMMAND_SPECIFIED_VM_NOT_EXIST.ToString());
            }
            else if (vm.status == VMStatus.Unknown || vm.status == VMStatus.ImageIllegal || vm.status == VMStatus.ImageLocked)
            {
                isValid = false;
                message.Add(VdcBllMessages.ACTION_TYPE_FAILED_DESKTOP_IS_NOT_IN_WRONG_STATUS.ToString());
            }
            else if (!VM.isStatusUp(vm.status))
            {
                isValid = false;
                message.Add(VdcBllMessages.ERROR_CANNOT_PAUSE_VM_MUST_BE_UP.ToString());
            }
            if (!isValid)
            {
                message.Add(VdcBllMessages.ERROR_CANNOT_PAUSE_VM.ToString());
                message.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return isValid;
        }

        protected override bool CanDoAction()
        {
            return CanPauseVm(VmOperationParameters.VmId, ReturnValue.CanDoActionMessages);
        }
    }
}
