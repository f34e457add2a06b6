/*
 * Collects the status of every asynchronous task on the current IRS host through
 * HSMGetAllTasksStatuses; with CurrentVdsId at -1, it returns an empty Dictionary<Guid,
 * AsyncTaskStatus> instead.
 */
using VdcCommon.VDSCommands;
using System;
using System.Collections.Generic;
using VdcCommon.AsyncTasks;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker{
    class SPMGetAllTasksStatusesVDSCommand : IrsBrokerCommand{
        internal SPMGetAllTasksStatusesVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.CurrentVdsId == -1)
            {
                // No host is up, return empty dictionary
                ReturnValue = new Dictionary<Guid, AsyncTaskStatus>();
            }
            else
            {
                // Only the inner ReturnValue is kept; the inner success flag is not copied.
                ReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMGetAllTasksStatuses, new VdsIdVDSCommandParametersBase(CurrentIrsProxyData.CurrentVdsId)).ReturnValue;
            }
        }
    }
}
