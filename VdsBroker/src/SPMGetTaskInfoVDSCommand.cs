/*
 * Fetches information for one task id on the current IRS host through HSMGetTaskInfo and passes
 * the inner ReturnValue through.
 */
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdsBroker{
    class SPMGetTaskInfoVDSCommand : SPMGetAllTasksInfoVDSCommand{
        internal SPMGetTaskInfoVDSCommand(SPMTaskGuidBaseVDSCommandParameters parameters)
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
        /// Replaces the inherited all-tasks logic entirely; when CurrentVdsId is -1, it returns a
        /// new, empty AsyncTaskCreationInfo rather than an empty list.
        /// </summary>
        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.CurrentVdsId == -1)
            {
                ReturnValue = new AsyncTaskCreationInfo();
            }
            else
            {
                ReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMGetTaskInfo, new HSMTaskGuidBaseVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, ParametersData.TaskId)).ReturnValue;
            }
        }
    }
}
