using System;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class SPMAsyncTask
    {
        public AsyncTaskParameters Parameters { get; set; }
        public Guid TaskID { get { return Parameters.TaskID; } }
        public Guid StoragePoolID { get { return Parameters.StoragePoolID; } }
        public AsyncTaskState State { get; set; }

        /// <summary>
        /// Starts as working so a new task is not treated as finished before its first poll.
        /// </summary>
        protected AsyncTaskStatus _lastTaskStatus = new AsyncTaskStatus(AsyncTaskStatusEnum.running);
        /// <summary>
        /// MinValue means the application has not read the status since the task ended.
        /// </summary>
        protected DateTime _lastAccessToStatusSinceEnd = DateTime.MinValue;

        internal SPMAsyncTask(AsyncTaskParameters parameters)
        {
            Parameters = parameters;
            State = AsyncTaskState.Initializing;
            // The task row is written as soon as the task is created, even before polling begins.
            AddOrUpdateTaskInDB();
        }

        public bool ShouldPoll
        {
            get
            {
                // Ended and ClearFailed tasks keep being polled so that ending and clearing can be
                // retried; an unknown status stops polling.
                return (State == AsyncTaskState.Polling ||
                        State == AsyncTaskState.Ended ||
                        State == AsyncTaskState.ClearFailed) && _lastTaskStatus.Status != AsyncTaskStatusEnum.unknown;
            }
        }

        public AsyncTaskStatus LastTaskStatus { get { return _lastTaskStatus; } }

        /// <summary>
        /// Before AsyncTaskManager can decide to remove this task it should make sure that application specific logic
        /// like logging, callback etc is complete. If task is completed in SPS and the application doesn't check its
        /// status for a long time then rather then keeping it running inside SPS, we declare that the application is done
        /// with it.
        /// </summary>
        public void SetLastStatusAccessTime()
        {
            // The access time is tracked only once the task has ended, because that time decides
            // whether a finished task can be dropped.
            if (State == AsyncTaskState.Ended
                || State == AsyncTaskState.AttemptingEndAction
                || State == AsyncTaskState.ClearFailed
                || State == AsyncTaskState.Cleared)
            {
                _lastAccessToStatusSinceEnd = DateTime.Now;
            }
        }

        // Returning DateTime.MinValue means that the application didn't get current status of this task ever.
        public DateTime LastAccessToStatusSinceEnd { get { return _lastAccessToStatusSinceEnd; } }

        /// <summary>
        /// ID of item which holds state (i.e. Disk if this is an upload disk task, VM if its a copy template to mass storage
        /// task).
        /// This can be null.
        /// </summary>
        public object ContainerId { get { return Parameters.EntityId; } }

        private void AddOrUpdateTaskInDB()
        {
            try
            {
                // Tasks without a database record are tracked only in memory.
                if (Parameters.DbAsyncTask != null)
                {
                    if (VdcDAL.DbBroker.DbFacade.Instance.GetAsyncTaskById(TaskID) == null)
                    {
                        VdcUtils.QLogger.Instance.DebugFormat("BaseAsyncTask::AddOrUpdateTaskInDB: Adding task {0} to DataBase", TaskID);
                        VdcDAL.DbBroker.DbFacade.Instance.AddAsyncTask(Parameters.DbAsyncTask);
                    }
                    else
                    {
                        VdcDAL.DbBroker.DbFacade.Instance.UpdateAsyncTask(Parameters.DbAsyncTask);
                    }
                }
            }
            catch (Exception e)
            {
                VdcUtils.QLogger.Instance.Error(string.Format("BaseAsyncTask::AddOrUpdateTaskInDB: Adding/Updating task {0} to DataBase threw an exception.", TaskID), e);
            }
        }

        public void UpdateAsyncTask()
        {
            AddOrUpdateTaskInDB();
        }

        public void StartPollingTask()
        {
            // A task that is ending or already cleared is never put back into polling.
            if (State != AsyncTaskState.AttemptingEndAction
                && State != AsyncTaskState.Cleared
                && State != AsyncTaskState.ClearFailed)
            {
                VdcUtils.QLogger.Instance.InfoFormat("BaseAsyncTask::StartPollingTask: Starting to poll task '{0}'.", TaskID);
                ConcreteStartPollingTask();
            }
        }

        /// <summary>
        /// Any derived class specific initializaions to be done in override to this function which will be called
        /// during StartPolling.
        /// </summary>
        protected virtual void ConcreteStartPollingTask()
        {
            State = AsyncTaskState.Polling;
        }

        public virtual void PollAndUpdateTask()
        {
            try
            {
                // Every other state is ignored by polling; exceptions are logged so one failing
                // task does not stop the caller's loop.
                switch (State)
                {
                    case AsyncTaskState.Polling:
                        _lastTaskStatus = PollTask();
                        // The task is handled as ended on the same poll in which it stops running.
                        if (!_lastTaskStatus.TaskIsRunning)
                        {
                            HandleEndedTask();
                        }
                        break;

                    case AsyncTaskState.Ended:
                        HandleEndedTask();
                        break;

                    case AsyncTaskState.ClearFailed:
                        ClearAsyncTask();
                        break;
                }
            }
            catch (Exception ex)
            {
                VdcUtils.QLogger.Instance.Error(
                    string.Format("BaseAsyncTask::PollAndUpdateTask: Handling task '{0}' (State: {1}, Parent Command: {2}, Parameters Type: {3}) threw an exception",
                    TaskID,
                    State,
                    Parameters.DbAsyncTask.action_type,
                    Parameters.GetType().Name),
                    ex);
            }
        }

        private void HandleEndedTask()
        {
            // The end time is set only on the first move to Ended, so repeated handling does not
            // reset it.
            if (State != AsyncTaskState.Ended)
            {
                _lastAccessToStatusSinceEnd = DateTime.Now;
                State = AsyncTaskState.Ended;
            }

            // Checked in this order: success, then failure, then a missing task. Without
            // HSMGetTaskStatus reporting unknown, a task that is not running is already a failure,
            // so the last branch is reached only for a running task.
            if (HasTaskEndedSuccessfully())
            {
                OnTaskEndSuccess();
            }
            else if (HasTaskEndedInFailure())
            {
                OnTaskEndFailure();
            }
            else if (!DoesTaskExist())
            {
                OnTaskDoesNotExist();
            }
        }

        protected void RemoveTaskFromDB()
        {
            try
            {
                if (VdcDAL.DbBroker.DbFacade.Instance.GetAsyncTaskById(TaskID) != null)
                {
                    VdcUtils.QLogger.Instance.DebugFormat("BaseAsyncTask::RemoveTaskFromDB: Removing task {0} from DataBase", TaskID);
                    VdcDAL.DbBroker.DbFacade.Instance.RemoveAsyncTask(TaskID);
                }
            }
            catch (Exception e)
            {
                VdcUtils.QLogger.Instance.Error(string.Format("BaseAsyncTask::RemoveTaskFromDB: Removing task {0} from DataBase threw an exception.", TaskID), e);
            }
        }

        private bool HasTaskEndedSuccessfully()
        {
            return _lastTaskStatus.TaskEndedSuccessfully;
        }

        private bool HasTaskEndedInFailure()
        {
            // Any stopped task that did not succeed counts as a failure, whatever the reason.
            return (!_lastTaskStatus.TaskIsRunning && !_lastTaskStatus.TaskEndedSuccessfully);
        }

        private bool DoesTaskExist()
        {
            return (_lastTaskStatus.Status != AsyncTaskStatusEnum.unknown);
        }

        /// <summary>
        /// This function is eplicitly called after PollTask to handle the case when a task on SPM is successfull.
        /// The task should be cleared from SPM and removed from the list of tasks we are tracking.
        /// </summary>
        protected virtual void OnTaskEndSuccess()
        {
            LogEndTaskSuccess();
            ClearAsyncTask();
        }

        protected void LogEndTaskSuccess()
        {
            VdcUtils.QLogger.Instance.InfoFormat("BaseAsyncTask::OnTaskEndSuccess: Task '{0}' (Parent Command {1}, Parameters Type {2}) ended successfully.",
                TaskID,
                Parameters.DbAsyncTask.action_type,
                Parameters.GetType().Name);
        }

        /// <summary>
        /// This function is called explicitly after PollTask to handle the case when the task on SPM failed.
        /// The task should be cleared from SPM and removed from the list of tasks we are tracking.
        /// </summary>
        protected virtual void OnTaskEndFailure()
        {
            // Currently we do exactly the same for task that end with failure and success.
            LogEndTaskFailure();
            ClearAsyncTask();
        }

        protected void LogEndTaskFailure()
        {
            VdcUtils.QLogger.Instance.ErrorFormat("BaseAsyncTask::LogEndTaskFailure: Task '{0}' (Parent Command {1}, Parameters Type {2}) ended with failure:\r\n-- Result: '{3}'\r\n-- Message: '{4}',\r\n-- Exception: '{5}'",
                                                TaskID,
                                                Parameters.DbAsyncTask.action_type,
                                                Parameters.GetType().Name,
                                                _lastTaskStatus.Result,
                                                _lastTaskStatus.Message == null ? "[null]" : _lastTaskStatus.Message,
                                                _lastTaskStatus.Exception == null ? "[null]" : _lastTaskStatus.Exception.Message);
        }

        protected virtual void OnTaskDoesNotExist()
        {
            // Currently we do exactly the same for task that don't exist.
            LogTaskDoesntExist();
            ClearAsyncTask();
        }

        protected void LogTaskDoesntExist()
        {
            VdcUtils.QLogger.Instance.ErrorFormat("BaseAsyncTask::LogTaskDoesntExist: Task '{0}' (Parent Command {1}, Parameters Type {2}) does not exist.",
                TaskID,
                Parameters.DbAsyncTask.action_type,
                Parameters.GetType().Name);
        }

        protected AsyncTaskStatus PollTask()
        {
            AsyncTaskStatus retVal = null;

            try
            {
                retVal = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SPMGetTaskStatus,
                    new SPMTaskGuidBaseVDSCommandParameters(StoragePoolID, TaskID)).ReturnValue as AsyncTaskStatus;
            }
            catch (Exception e)
            {
                VdcUtils.QLogger.Instance.Error(
                    string.Format("SPMAsyncTask::PollTask: Polling task '{0}' (Parent Command {1}, Parameters Type {2}) threw an exception, task is still considered running.",
                    TaskID, Parameters.DbAsyncTask.action_type, Parameters.GetType().Name), e);
            }

            // If retVal is null then it meant that communication with HSMGetTaskStatus failed and that's not unlike task status
            // being unknown. In such cases a task continues to be running.
            if (retVal == null)
            {
                VdcUtils.QLogger.Instance.ErrorFormat(
                    "SPMAsyncTask::PollTask: Polling task '{0}' (Parent Command {1}, Parameters Type {2}) failed, task is still considered running.",
                    TaskID,
                    Parameters.DbAsyncTask.action_type,
                    Parameters.GetType().Name);
                retVal = new AsyncTaskStatus { Status = AsyncTaskStatusEnum.running };
            }

            {
                const string QlogMsg = "SPMAsyncTask::PollTask: Polling task '{0}' (Parent Command {1}, Parameters Type {2}) returned status '{3}'{4}.";

                // Unusual states are logged as warnings, normal ones only at debug level; the
                // result is added only for finished tasks.
                if (retVal.TaskIsInUnusualState)
                {
                        VdcUtils.QLogger.Instance.WarnFormat(QlogMsg,
                        TaskID,
                        Parameters.DbAsyncTask.action_type,
                        Parameters.GetType().Name,
                        retVal.Status,
                        retVal.Status == AsyncTaskStatusEnum.finished ? string.Format(", result '{0}'", retVal.Result) : string.Empty);
                }
                else
                {
                        VdcUtils.QLogger.Instance.DebugFormat(QlogMsg,
                        TaskID,
                        Parameters.DbAsyncTask.action_type,
                        Parameters.GetType().Name,
                        retVal.Status,
                        retVal.Status == AsyncTaskStatusEnum.finished ? string.Format(", result '{0}'", retVal.Result) : string.Empty);
                    }
                }
            return retVal;
            }

        public void StopTask()
        {
            // Stopping is skipped once the task is ending or has been cleared.
            if (State != AsyncTaskState.AttemptingEndAction
                && State != AsyncTaskState.Cleared
                && State != AsyncTaskState.ClearFailed)
            {
                try
                {
                    VdcUtils.QLogger.Instance.InfoFormat("SPMAsyncTask::StopTask: Attempting to stop task '{0}' (Parent Command {1}, Parameters Type {2}).",
                        TaskID,
                        Parameters.DbAsyncTask.action_type,
                        Parameters.GetType().Name);
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SPMStopTask,
                        new SPMTaskGuidBaseVDSCommandParameters(StoragePoolID, TaskID));
                }
                catch (Exception e)
                {
                    VdcUtils.QLogger.Instance.Error(string.Format("SPMAsyncTask::StopTask: Stopping task '{0}' threw an exception.", TaskID), e);
                }
                finally
                {
                    // Whether or not the stop succeeded, the task goes back to Polling, so its end
                    // is discovered by polling.
                    State = AsyncTaskState.Polling;
                }
            }
        }

        /// <summary>
        /// When a VDSM/SPM task ends it leaves some data upon which the user can query even after task has ended and user
        /// is informed about it. This data needs to be cleared so that if those many tasks are not leaked.
        /// 
        /// If clearing fails while ending an task then we keep it alive but ask SPM state machine to chill out.
        /// </summary>
        public void ClearAsyncTask()
        {
            VDSReturnValue retVal = null;
            try
            {
                VdcUtils.QLogger.Instance.InfoFormat("SPMAsyncTask::ClearAsyncTask: Attempting to clear task '{0}'",
                    TaskID);
                retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.SPMClearTask,
                    new SPMTaskGuidBaseVDSCommandParameters(StoragePoolID, TaskID));
            }
            catch (Exception e)
            {
                VdcUtils.QLogger.Instance.Error(string.Format("SPMAsyncTask::ClearAsyncTask: Clearing task '{0}' threw an exception.", TaskID), e);
            }

            // A thrown exception and an unsuccessful reply both count as a failed clear;
            // ClearFailed makes PollAndUpdateTask retry clearing.
            if (retVal == null || !retVal.Succeeded)
            {
                State = AsyncTaskState.ClearFailed;
                OnTaskCleanFailure();
            }
            else
            {
                State = AsyncTaskState.Cleared;
            }

            // The row is removed even when clearing failed; the retry continues with the in-memory
            // task only.
            RemoveTaskFromDB();
        }

        protected virtual void OnTaskCleanFailure()
        {
            LogTaskCleanFailure();
        }

        protected void LogTaskCleanFailure()
        {
            VdcUtils.QLogger.Instance.ErrorFormat("SPMAsyncTask::ClearAsyncTask: Clearing task '{0}' failed.",
                TaskID);
        }
    }
}
