/*
 * Stops the SPM role on the current IRS host and resets the shared IRS proxy data, acting only
 * when the request names that host. If the pool was in the Contend state, it is then pushed to
 * Uninitialized through the event listener.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;


namespace VdsBroker{
    class ResetIrsVDSCommand : IrsBrokerCommand {
        internal ResetIrsVDSCommand(ResetIrsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVDSCommand()
        {
            // The monitor is valid so we are allowed to tell it to reset the IRS proxy if the monitored host is the right one
            ResetIrsVDSCommandParameters parameters = Parameters as ResetIrsVDSCommandParameters;
            // A host name other than mCurrentIrsHost makes the command do nothing and leaves its
            // result untouched.
            if (parameters.HostName == CurrentIrsProxyData.mCurrentIrsHost)
            {
                // CurrentVdsIdWithoutSpm wins when it is set; for example, with it at 5 and the
                // request's VdsId at 7, SpmStop runs on host 5.
                int hostId = CurrentIrsProxyData.CurrentVdsIdWithoutSpm != null ?
                                CurrentIrsProxyData.CurrentVdsIdWithoutSpm.Value : parameters.VdsId;

                // IgnoreStopFailed lets the reset go ahead even when SpmStop fails; otherwise a
                // failed stop marks this command failed, and nothing is reset.
                if (ResourceManager.Instance.RunVdsCommand(VDSCommandType.SpmStop,
                    new SpmStopVDSCommandParameters(hostId, parameters.StoragePoolId)).Succeeded
                    || parameters.IgnoreStopFailed)
                {
                    CurrentIrsProxyData.ResetIrs();
                    storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(parameters.StoragePoolId);
                    if (storagePool != null && storagePool.status == VdcDAL.StoragePoolStatus.Contend)
                    {
                            // Force preOperational on the pool
                            ResourceManager.Instance.EventListener.StoragePoolStatusChange(parameters.StoragePoolId,
                                VdcDAL.StoragePoolStatus.Uninitialized, AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_RESET_IRS,
                                VdcBllErrors.STORAGE_POOL_STATUS_HANDLE_SPM_CONTENDING_CHANGE_TO_PREOPERATIONAL);
                    }
                }
                else
                {
                    VDSReturnValue.Succeeded = false;
                }
            }
        }
    }
}
