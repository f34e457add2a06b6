/*
 * Hands the host dynamic data supplied in the parameters to the host's manager. If no manager was
 * resolved for the host, the command just reports failure.
 */
namespace VdsBroker
{
    internal class UpdateVdsDynamicDataVDSCommand : VdsIdVDSCommandBase
    {
        internal UpdateVdsDynamicDataVDSCommand(VdcCommon.VDSCommands.UpdateVdsDynamicDataVDSCommandParameters parameters): base(parameters)
        {
        }

        private VdcCommon.VDSCommands.UpdateVdsDynamicDataVDSCommandParameters ParametersData 
        {
            get
            {
                // The as cast yields null rather than throwing when the parameters are of another
                // type.
                return Parameters as VdcCommon.VDSCommands.UpdateVdsDynamicDataVDSCommandParameters;
            }
        }
        protected override void ExecuteVdsIdCommand()
        {
            if (_vdsManager != null)
            {
                _vdsManager.UpdateDynamicData(ParametersData.VdsDynamic);
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
