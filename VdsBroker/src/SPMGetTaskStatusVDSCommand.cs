/*
 * Fetches the status of one task id on the current IRS host through HSMGetTaskStatus and passes
 * the inner ReturnValue through.
 */
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdsBroker{
    class SPMGetTaskStatusVDSCommand : SPMGetAllTasksStatusesVDSCommand{
        internal SPMGetTaskStatusVDSCommand(SPMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SPMTaskGuidBaseVDSCommandParameters ParametersData
        {
            get
            {
                return Parameters as SPMTaskGuidBaseVDSCommandParameters;
            }
        }

        /// <summary>
        /// Overrides the inherited all-tasks body; with CurrentVdsId at -1, the result is an
        /// AsyncTaskStatus whose Message is "No Host Available" instead of an empty dictionary.
        /// </summary>
        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.CurrentVdsId == -1)
            {
                ReturnValue = new AsyncTaskStatus { Message = "No Host Available" };
            }
            else
            {
                ReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMGetTaskStatus, new HSMTaskGuidBaseVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, ParametersData.TaskId)).ReturnValue;
            }
        }
    }
}
