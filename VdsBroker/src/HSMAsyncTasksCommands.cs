/*
 * Wraps the host's task calls: status or creation info for all tasks or one task, plus stopping,
 * clearing and reverting a task by id. For a finished task the task's own code and message replace
 * the command's return status and go through ProceedProxyReturnValue, so an error there becomes
 * the AsyncTaskStatus's Exception instead of being thrown. The single-task commands derive from
 * the list commands to reuse their parsers but keep their own reply field. Clear, revert and
 * single-status accept an UnknownTask code without the base handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcCommon.AsyncTasks;
using System.Linq;

namespace VdsBroker
{
    internal class HSMGetAllTasksStatusesVDSCommand : VdsBrokerCommand
    {
        /// <summary>
        /// ParseTaskStatus overwrites this reply's mStatus for each finished task, so after a list
        /// is parsed it holds the status of the last finished task processed.
        /// </summary>
        private TaskStatusListReturnForXmlRpc _result;

        internal HSMGetAllTasksStatusesVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getAllTasksStatuses();
            ProceedProxyReturnValue();
            ReturnValue = ParseTaskStatusList(_result.TaskStatusList);
        }

        /// <summary>
        /// A null struct or null state yields unknown; a state naming no AsyncTaskStatusEnum member
        /// makes Enum.Parse throw, which ParseTaskStatusList catches per entry but
        /// HSMGetTaskStatusVDSCommand lets propagate.
        /// </summary>
        protected AsyncTaskStatus ParseTaskStatus(TaskStatusForXmlRpc taskStatus)
        {
            AsyncTaskStatus atStatus = new AsyncTaskStatus();

            atStatus.Status = taskStatus != null && taskStatus.mTaskState != null ? (AsyncTaskStatusEnum)Enum.Parse(typeof(AsyncTaskStatusEnum), taskStatus.mTaskState) : AsyncTaskStatusEnum.unknown;


            // fill in exception if finished
            if (atStatus.Status == AsyncTaskStatusEnum.finished)
            {
                // The task's status replaces the command's so that ProceedProxyReturnValue judges
                // the task's own code and message; whatever it throws is kept on the result.
                UpdateReturnStatus(taskStatus);
                try
                {
                    ProceedProxyReturnValue();
                }
                catch (Exception e)
                {
                    atStatus.Exception = e;
                }

                // Result is parsed only for finished tasks; a taskResult naming no
                // AsyncTaskResultEnum member throws here, outside the try above.
                atStatus.Result = (AsyncTaskResultEnum)Enum.Parse(typeof(AsyncTaskResultEnum), taskStatus.mTaskResult);

                // For a finished task this guarantees Exception is set whenever Result is not
                // success, even if the status code raised nothing.
                if (atStatus.Result != AsyncTaskResultEnum.success && atStatus.Exception == null)
                {
                    atStatus.Exception = new VDSTaskResultNotSuccessException(string.Format("TaskState contained successful return code, but a non-success result ('{0}').", taskStatus.mTaskResult));
                }
            }
            return atStatus;
        }

        /// <summary>
        /// Each entry is parsed on its own: a non-Guid key, a value that is not a struct, a missing
        /// field (null ToString throws), a non-numeric code or an unparsable state is logged and
        /// that task left out, while the rest are returned. A null map throws before the loop,
        /// uncaught.
        /// </summary>
        protected Dictionary<Guid, AsyncTaskStatus> ParseTaskStatusList(XmlRpcStruct taskStatusList)
        {
            Dictionary<Guid, AsyncTaskStatus> retList = new Dictionary<Guid, AsyncTaskStatus>(taskStatusList.Count);
            foreach (System.Collections.DictionaryEntry de in taskStatusList)
            {
                try
                {
                    // Guid parsing ignores letter case, so two keys naming the same id in
                    // different case make Add throw and one of them is dropped by the catch.
                    Guid taskID = new Guid(de.Key.ToString());
                    XmlRpcStruct taskStatusStruct = de.Value as XmlRpcStruct;

                    // Example: {code: 0, message: "OK", taskResult: "success", taskState:
                    // "finished"} gives code 0 and state finished, so ParseTaskStatus also parses
                    // the result as success.
                    TaskStatusForXmlRpc tsStatus = new TaskStatusForXmlRpc()
                    {
                        mCode = Int32.Parse(taskStatusStruct["code"].ToString()),
                        mMessage = taskStatusStruct["message"].ToString(),
                        mTaskResult = taskStatusStruct["taskResult"].ToString(),
                        mTaskState = taskStatusStruct["taskState"].ToString()
                    };

                    AsyncTaskStatus ats = ParseTaskStatus(tsStatus);
                    retList.Add(taskID, ats);
                }
                catch (Exception exc)
                {
                    QLogger.Instance.Error(string.Format("HSMGetAllTasksStatusesVDSCommand: Error while parsing task status from list. key: {0}, value: {1} - ignoring.", de.Key.ToString(), de.Value.ToString()), exc);
                }
            }
            return retList;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        /// <summary>
        /// Virtual so a subclass that keeps its reply in its own field can send the overwrite made
        /// by ParseTaskStatus to that field.
        /// </summary>
        protected virtual void UpdateReturnStatus(StatusForXmlRpc newReturnStatus)
        {
            _result.mStatus = newReturnStatus;
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }

    /// <summary>
    /// Its private _result hides the base one, which stays unset here, so ReturnStatus and
    /// UpdateReturnStatus are overridden to use this field.
    /// </summary>
    internal class HSMGetTaskStatusVDSCommand : HSMGetAllTasksStatusesVDSCommand
    {
        private TaskStatusReturnForXmlRpc _result;

        internal HSMGetTaskStatusVDSCommand(HSMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMTaskGuidBaseVDSCommandParameters ParametersData
        {
            get { return (Parameters as HSMTaskGuidBaseVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getTaskStatus(ParametersData.TaskId.ToString());
            ProceedProxyReturnValue();
            // A null TaskStatus parses to unknown, which also ends the polling loop in
            // SpmStartVDSCommand.
            ReturnValue = ParseTaskStatus(_result.TaskStatus);
        }

        /// <summary>
        /// UnknownTask skips both the base handling and InitializeVdsError, and the parsed status
        /// is still returned. Because ParseTaskStatus calls this virtual method, the same rule
        /// covers a finished task's own status. Any other code gets the base handling, then
        /// InitializeVdsError with that code.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcCommon.Errors.VdcBllErrors s = GetReturnValueFromStatus(ReturnStatus);

            switch (s)
            {
                case VdcCommon.Errors.VdcBllErrors.UnknownTask:
                    break;
                default:
                    {
                        base.ProceedProxyReturnValue();
                        InitializeVdsError(s);
                        break;
                    }
            }
        }
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override void UpdateReturnStatus(StatusForXmlRpc newReturnStatus)
        {
            _result.mStatus = newReturnStatus;
        }
    }

    internal class HSMGetAllTasksInfoVDSCommand : VdsBrokerCommand
    {
        private TaskInfoListReturnForXmlRpc _result;
        const string ARGV_KEY = "argv";
        const string VERB_KEY = "verb";
        internal HSMGetAllTasksInfoVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getAllTasksInfo();
            ProceedProxyReturnValue();
            ReturnValue = ParseTaskInfoList(_result.TaskInfoList);
        }

        /// <summary>
        /// Unlike the status list, one bad entry fails the whole list: a non-Guid key or non-struct
        /// value throws, the map is logged and the exception rethrown. Entries ParseTaskInfo cannot
        /// read come back null and are only skipped.
        /// </summary>
        protected List<AsyncTaskCreationInfo> ParseTaskInfoList(XmlRpcStruct taskInfoList)
        {
            try
            {
                List<AsyncTaskCreationInfo> retList = new List<AsyncTaskCreationInfo>(taskInfoList.Count);
                foreach (System.Collections.DictionaryEntry de in taskInfoList)
                {
                    Guid taskID = new Guid(de.Key.ToString());
                    XmlRpcStruct taskInfoStruct = (XmlRpcStruct)de.Value;

                    AsyncTaskCreationInfo ati = ParseTaskInfo(taskInfoStruct, taskID);
                    if (ati != null)
                    {
                        retList.Add(ati);
                    }
                }
                return retList;
            }
            catch (Exception exc)
            {
                QLogger.Instance.ErrorFormat("Could not parse task info list: '{0}'", taskInfoList.ToString());
                throw exc;
            }
        }

        /// <summary>
        /// The type comes from the verb entry. A missing verb gives a default entry whose null
        /// Value makes ToString throw, and an unknown verb makes Enum.Parse throw; both are
        /// swallowed and leave the type unknown.
        /// </summary>
        protected AsyncTaskCreationInfo ParseTaskInfo(XmlRpcStruct taskInfo, Guid taskID)
        {
            try
            {
                DictionaryEntry de = taskInfo.Cast<DictionaryEntry>().FirstOrDefault(a => a.Key.ToString() == VERB_KEY);

                AsyncTaskType at = AsyncTaskType.unknown;

                try
                {
                    at = (AsyncTaskType)Enum.Parse(typeof(AsyncTaskType), de.Value.ToString());
                }
                catch
                { }

                return new AsyncTaskCreationInfo()
                {
                    TaskID = taskID,
                    TaskType = at
                };
            }
            catch (Exception exc)
            {
                // A null struct, which makes Cast throw, ends here; ParseTaskInfoList skips the
                // null, while HSMGetTaskInfoVDSCommand returns it as is.
                QLogger.Instance.Error(string.Format("Could not parse single task info: '{0}'  (possibly specific task should not be monitored).", taskInfo), exc);
                return null;
            }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }

    /// <summary>
    /// Like HSMGetTaskStatusVDSCommand it hides the base _result with its own, so ReturnStatus is
    /// overridden to read it.
    /// </summary>
    internal class HSMGetTaskInfoVDSCommand : HSMGetAllTasksInfoVDSCommand
    {
        private TaskInfoReturnForXmlRpc _result;

        internal HSMGetTaskInfoVDSCommand(HSMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMTaskGuidBaseVDSCommandParameters ParametersData
        {
            get { return (Parameters as HSMTaskGuidBaseVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getTaskInfo(ParametersData.TaskId.ToString());
            ProceedProxyReturnValue();
            // The id is the one asked for, not one read from the reply.
            ReturnValue = ParseTaskInfo(_result.TaskInfo, ParametersData.TaskId);
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }
    }

    internal class HSMStopTaskVDSCommand : VdsBrokerCommand
    {
        internal HSMStopTaskVDSCommand(HSMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMTaskGuidBaseVDSCommandParameters StopParameters
        {
            get { return (Parameters as HSMTaskGuidBaseVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The reply goes into the inherited status field; ProceedProxyReturnValue handles it
            // with no special cases.
            status = Broker.stopTask(StopParameters.TaskId.ToString());
            ProceedProxyReturnValue();
        }
    }

    internal class HSMClearTaskVDSCommand : VdsBrokerCommand
    {
        internal HSMClearTaskVDSCommand(HSMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMTaskGuidBaseVDSCommandParameters ClearParameters
        {
            get { return (Parameters as HSMTaskGuidBaseVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.clearTask(ClearParameters.TaskId.ToString());
            ProceedProxyReturnValue();
        }

        /// <summary>
        /// UnknownTask is logged as an error and the base handling skipped, so the command ends
        /// normally for a task the host no longer knows; any other code gets the base handling.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcCommon.Errors.VdcBllErrors s = GetReturnValueFromStatus(ReturnStatus);

            switch (s)
            {
                case VdcCommon.Errors.VdcBllErrors.UnknownTask:
                    {
                        QLogger.Instance.Error(string.Format("Trying to remove unknown task: {0}", ClearParameters.TaskId));
                        return;
                    }
            }

            base.ProceedProxyReturnValue();
        }
    }

    internal class HSMRevertTaskVDSCommand : VdsBrokerCommand
    {
        internal HSMRevertTaskVDSCommand(HSMTaskGuidBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMTaskGuidBaseVDSCommandParameters RevertTaskParameters
        {
            get { return (Parameters as HSMTaskGuidBaseVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.revertTask(RevertTaskParameters.TaskId.ToString());
            ProceedProxyReturnValue();
        }

        /// <summary>
        /// Same rule as clearing: UnknownTask is logged and the base handling skipped; other codes
        /// go to the base.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcCommon.Errors.VdcBllErrors s = GetReturnValueFromStatus(ReturnStatus);

            switch (s)
            {
                case VdcCommon.Errors.VdcBllErrors.UnknownTask:
                    {
                        QLogger.Instance.Error(string.Format("Trying to revert unknown task: {0}", RevertTaskParameters.TaskId));
                        return;
                    }
            }

            base.ProceedProxyReturnValue();
        }
    }
}
