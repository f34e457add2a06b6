/*
 * Logs the user off the guest of a running VM through the host's VmLogoff command, passing the
 * force flag from the parameters; Succeeded mirrors the host call.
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
    internal class VmLogoffCommand : VmOperationCommandBase
    {
        private readonly bool mForce;

        internal VmLogoffCommand(LogoffVmParameters parameters)
            : base(parameters)
        {
            // Read once in the constructor and sent unchanged by Perform.
            mForce = parameters.Force;
        }

        protected override void Perform()
        {
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.VmLogoff
                                                                       ,
                                                                       new VmLogoffVDSCommandParameters
                                                                           (VdsId, Vm.vm_guid, mForce)).Succeeded;
        }
    }
}
