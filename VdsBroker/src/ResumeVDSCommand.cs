/*
 * Resumes a paused VM through a broker command and returns the VM's resulting status. On success
 * the VM is tracked as asynchronously running if a backend callback is set. On a failure with an
 * exception, the error details are copied up, and a network exception is handed to the host
 * manager. When the manager accepts that exception, the host's data is pushed back to it.
 */
namespace VdsBroker
{
    internal class ResumeVDSCommand : VdsIdVDSCommandBase
    {
        internal ResumeVDSCommand(VdcCommon.VDSCommands.ResumeVDSCommandParameters parameters): base(parameters)
        {
        }

        protected override  void ExecuteVdsIdCommand()
        {
            VdcCommon.VDSCommands.ResumeVDSCommandParameters parameters = (VdcCommon.VDSCommands.ResumeVDSCommandParameters)Parameters;
            if (_vdsManager != null)
            {
                // Paused is returned whenever the resume does not succeed. If the broker fails
                // without an exception object, this command's Succeeded flag is left untouched.
                VdcDAL.VMStatus status = VdcDAL.VMStatus.Paused;
                ResumeBrokerVDSCommand command = new ResumeBrokerVDSCommand(parameters);
                VdcDAL.VmDynamic vmDynamic = (VdcDAL.VmDynamic)command.ExecuteWithReturnValue();
                if (command.VDSReturnValue.Succeeded)
                {
                    status = vmDynamic.status;
                    if ((ResourceManager.Instance.BackendCallback != null))
                    {
                        ResourceManager.Instance.AddAsyncRunningVm(parameters.VmId, ResourceManager.Instance.BackendCallback);
                    }
                }
                else if (command.VDSReturnValue.ExceptionObject != null)
                {
                    VdcUtils.QLogger.Instance.ErrorFormat("VDS::pause Failed resume vm '{0}' in vds = {1} : {2}, error = {3}", parameters.VmId, this.Vds.vds_id, this.Vds.vds_name, command.VDSReturnValue.ExceptionString);
                    VDSReturnValue.Succeeded = false;
                    VDSReturnValue.ExceptionString = command.VDSReturnValue.ExceptionString;
                    VDSReturnValue.ExceptionObject = command.VDSReturnValue.ExceptionObject;
                    VDSReturnValue.VdsError = command.VDSReturnValue.VdsError;

                    // The host's dynamic and statistics data are pushed back only when the failure
                    // is a VDSNetworkException and handleNetworkException returns true for it.
                    if(command.VDSReturnValue.ExceptionObject is VDSNetworkException && _vdsManager.handleNetworkException((VDSNetworkException)command.VDSReturnValue.ExceptionObject, Vds))
                    {
                        _vdsManager.UpdateDynamicData(Vds.DynamicData);
                        _vdsManager.UpdateStatisticsData(Vds.StatisticsData);
                    }
                }
                VDSReturnValue.ReturnValue = status;
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
