/*
 * Passes a failed VM start on a host to that host's manager. If no manager was resolved for the
 * host, the command instead reports failure.
 */
namespace VdsBroker
{
    internal class FailedToRunVmVDSCommand : VdsIdVDSCommandBase
    {
        internal FailedToRunVmVDSCommand(VdcCommon.VDSCommands.FailedToRunVmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsIdCommand()
        {
            if (_vdsManager != null)
            {
                _vdsManager.failedToRunVm(Vds);
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
