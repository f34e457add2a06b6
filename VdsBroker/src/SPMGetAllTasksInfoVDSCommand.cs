/*
 * Lists all asynchronous tasks known on the current IRS host by delegating to HSMGetAllTasksInfo;
 * it returns an empty List<AsyncTaskCreationInfo> when CurrentVdsId is -1.
 */
using VdcCommon.VDSCommands;
using System.Collections.Generic;
using VdcCommon.AsyncTasks;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker
{
    class SPMGetAllTasksInfoVDSCommand : IrsBrokerCommand
    {
        internal SPMGetAllTasksInfoVDSCommand(IrsBaseVDSCommandParameters parameters)
                : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.CurrentVdsId == -1)
            {
                // No host is up, return empty dictionary
                ReturnValue = new List<AsyncTaskCreationInfo>();
            }
            else
            {
                QLogger.Instance.DebugFormat("-- SPMGetAllTasksInfoVDSCommand::ExecuteIrsBrokerCommand: Attempting on storage pool '{0}'",
                    (this.Parameters as IrsBaseVDSCommandParameters).StoragePoolId);

                // The inner command's ReturnValue is passed through unchanged; its success flag
                // and its error are not copied onto this command.
                ReturnValue = ResourceManager.Instance.RunVdsCommand(VDSCommandType.HSMGetAllTasksInfo, new VdsIdVDSCommandParametersBase(CurrentIrsProxyData.CurrentVdsId)).ReturnValue;
            }
        }
    }
}
