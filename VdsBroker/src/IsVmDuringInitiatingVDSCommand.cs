/*
 * Answers whether a VM is still starting up by asking the shared resource manager with the VM id,
 * and puts that answer in the command's return value; no host manager is involved.
 */
namespace VdsBroker
{
    internal class IsVmDuringInitiatingVDSCommand : VDSCommandBase
    {
        internal IsVmDuringInitiatingVDSCommand(VdcCommon.VDSCommands.IsVmDuringInitiatingVDSCommandParameters parameters) : base(parameters)
        {
        }

        protected override void ExecuteVDSCommand()
        {
            VdcCommon.VDSCommands.IsVmDuringInitiatingVDSCommandParameters parameters = (VdcCommon.VDSCommands.IsVmDuringInitiatingVDSCommandParameters)Parameters;
            VDSReturnValue.ReturnValue = ResourceManager.Instance.IsVmDuringInitiating(parameters.VmId);
        }
    }
}
