/*
 * Reverts an asynchronous task by running HSMRevertTask on the host that the IRS proxy data
 * currently points at.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker{
    class SPMRevertTaskVDSCommand : IrsBrokerCommand{
        internal SPMRevertTaskVDSCommand(SPMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SPMTaskGuidBaseVDSCommandParameters RevertParameters
        {
            get
            {
                return Parameters as SPMTaskGuidBaseVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // Both a known host and the UseRevertTask setting for the request's compatibility
            // version are required; with CurrentVdsId at -1, the setting is not even read.
            if (CurrentIrsProxyData.CurrentVdsId != -1 && Config.GetValue<bool>(ConfigValues.UseRevertTask, RevertParameters.CompatibilityVersion))
            {
                VDSReturnValue vdsReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMRevertTask, new HSMTaskGuidBaseVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, RevertParameters.TaskId));
                // A failed inner result copies its VdsError and marks this command failed; a null
                // result counts as no failure.
                if (vdsReturnValue != null && !vdsReturnValue.Succeeded)
                {
                    VDSReturnValue.VdsError = vdsReturnValue.VdsError;
                    VDSReturnValue.Succeeded = false;
                }
            }
        }
    }
}
