/*
 * Logs a user on to the guest of a VM through the host's VmLogon command, using the current user's
 * domain controller and password; Succeeded mirrors the host call.
 */
#region


using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;
using VdsBroker;
using VdcCommon;

#endregion

namespace VdcBLL
{
    [InternalCommand]
    internal class VmLogonCommand : VmOperationCommandBase
    {
        internal VmLogonCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
        }

        protected override void Perform()
        {
            // Without a current user, empty strings are sent for the domain and password, while
            // UserName is still passed as it is.
            string domain = CurrentUser != null ? CurrentUser.DomainControler : string.Empty;
            string password = CurrentUser != null ? CurrentUser.Password : string.Empty;

            Succeeded =
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.VmLogon, new VmLogonVDSCommandParameters
                                                                                           (VdsId,
                                                                                            Vm.vm_guid, domain,
                                                                                            UserName,
                                                                                            password)).Succeeded;
        }
    }
}
