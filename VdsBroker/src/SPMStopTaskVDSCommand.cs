/*
 * Asks the current IRS host to stop one asynchronous task through HSMStopTask, and does nothing
 * when CurrentVdsId is -1.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker
{
    class SPMStopTaskVDSCommand : IrsBrokerCommand{
        internal SPMStopTaskVDSCommand(SPMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SPMTaskGuidBaseVDSCommandParameters StopParameters
        {
            get
            {
                return Parameters as SPMTaskGuidBaseVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.CurrentVdsId != -1)
            {
                // The inner result is not inspected, so its outcome is not copied onto this
                // command.
                ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMStopTask, new HSMTaskGuidBaseVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, StopParameters.TaskId));
            }
        }
    }
}
