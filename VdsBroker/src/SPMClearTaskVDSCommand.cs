/*
 * Clears an asynchronous task by running HSMClearTask on the host that the IRS proxy data
 * currently points at.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker{
    class SPMClearTaskVDSCommand : IrsBrokerCommand{
        internal SPMClearTaskVDSCommand(SPMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SPMTaskGuidBaseVDSCommandParameters ClearParameters
        {
            get
            {
                return Parameters as SPMTaskGuidBaseVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // A CurrentVdsId of -1 skips the call entirely.
            if (CurrentIrsProxyData.CurrentVdsId != -1)
            {
                // Attempt to clear the task
                VDSReturnValue vdsReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMClearTask, new HSMTaskGuidBaseVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, ClearParameters.TaskId));
                // A failed inner result copies its VdsError here and marks this command failed; a
                // null result is not treated as a failure.
                if (vdsReturnValue != null && !vdsReturnValue.Succeeded)
                {
                    VDSReturnValue.VdsError = vdsReturnValue.VdsError;
                    VDSReturnValue.Succeeded = false;
                }
            }
        }
    }
}
