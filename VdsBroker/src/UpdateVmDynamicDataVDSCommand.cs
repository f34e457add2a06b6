/*
 * Hands the VM dynamic data supplied in the parameters to the host's manager. If no manager was
 * resolved for the host, the command just reports failure.
 */
namespace VdsBroker
{
    internal class UpdateVmDynamicDataVDSCommand : VdsIdVDSCommandBase
    {
        internal UpdateVmDynamicDataVDSCommand(VdcCommon.VDSCommands.UpdateVmDynamicDataVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private VdcCommon.VDSCommands.UpdateVmDynamicDataVDSCommandParameters ParametersData
        {
            get
            {
                // The as cast yields null rather than throwing when the parameters are of another
                // type.
                return Parameters as VdcCommon.VDSCommands.UpdateVmDynamicDataVDSCommandParameters;
            }
        }
        protected override void ExecuteVdsIdCommand()
        {
            if (_vdsManager != null)
            {
                _vdsManager.UpdateVmDynamic(ParametersData.VmDynamic);
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
