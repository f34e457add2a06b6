/*
 * Sends an access ticket with a validity time to the host running the VM through the SetVmTicket
 * host command. Before that, it checks that the VM exists and is in a running or transitional
 * state.
 */
#region

using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdsBroker;

#endregion

namespace VdcBLL
{
    [InternalCommand]
    internal class SetVmTicketCommand : VmOperationCommandBase
    {
        private readonly int mValidTime;
        private readonly string mTicket;

        internal SetVmTicketCommand(SetVmTicketParameters parameters)
            : base(parameters)
        {
            mTicket = parameters.Ticket;
            mValidTime = parameters.ValidTime;
        }

        /// <summary>
        /// Existence is checked on a VM read fresh from the database, while the status test reads
        /// the command's Vm property. Allowed statuses are Up, PoweringUp, WaitForLaunch,
        /// PoweringDown, RebootInProgress and Paused. Any failure appends the generic set-ticket
        /// messages.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool isValid = true;
            VM vm =
                DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            if (vm == null)
            {
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_INVOKE_COMMAND_SPECIFIED_VM_NOT_EXIST.ToString());
            }
            else if (Vm.status != VMStatus.Up && Vm.status != VMStatus.PoweringUp && Vm.status != VMStatus.WaitForLaunch &&
                     Vm.status != VMStatus.PoweringDown && Vm.status != VMStatus.RebootInProgress &&
                     Vm.status != VMStatus.Paused)
            {
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DESKTOP_IS_NOT_IN_WRONG_STATUS.ToString());
            }

            if (!isValid)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SET_TICKET.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__SET_TICKET.ToString());
            }
            return isValid;
        }

        protected override void Perform()
        {
            // Succeeded mirrors the host call; the ticket and validity time are passed as
            // received, with no checks here.
            Succeeded =
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVmTicket,
                                                               new SetVmTicketVDSCommandParameters(VdsId, VmId, mTicket,
                                                                                                   mValidTime)).
                    Succeeded;
        }
    }
}
