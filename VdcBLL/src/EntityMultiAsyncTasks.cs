/*
 * Holds all asynchronous tasks of one container and lets only one action type be polled at a time.
 * StartPollingTask sets ActionType from the first task to poll when none is set, and moves
 * matching tasks to Polling; tasks of other types are parked in WaitForPoll. ShouldEndAction,
 * MarkAllWithAttemptingEndAction, EndedTasksInfo, Repoll and ClearTasks all work on the tasks of
 * the current ActionType only. ClearTasks resets ActionType and starts the next waiting task.
 * Every access to the task dictionary locks on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class EntityMultiAsyncTasks
    {
        /// <summary>
        /// The current action type that all tasks of current entity have.
        /// </summary>
        public VdcActionType ActionType { get; set; }

        /// <summary>
        /// Contains all the asynchronous tasks that refer to the same entity, keyed by task ID.
        /// </summary>
        private Dictionary<Guid, EntityAsyncTask> _listTasks;

        /// <summary>
        /// Stores the entity ID (for example, pool ID or StoragePool).
        /// </summary>
        public object ContainerId
        {
            get;
            private set;
        }


        public EntityMultiAsyncTasks(object containerID)
        {
            _listTasks = new Dictionary<Guid, EntityAsyncTask>();
            ContainerId = containerID;
        }

        /// <summary>
        /// A task ID already attached is ignored, so the first instance registered for that ID is
        /// kept.
        /// </summary>
        public void AttachTask(EntityAsyncTask asyncTask)
        {
            lock (_listTasks)
            {
                if (!_listTasks.ContainsKey(asyncTask.TaskID))
                {
                    QLogger.Instance.InfoFormat("EntityMultiAsyncTasks::AttachTask: Attaching task '{0}' to entity '{1}'.", asyncTask.TaskID, ContainerId);
                    _listTasks.Add(asyncTask.TaskID, asyncTask);
                }
            }
        }

        /// <summary>
        /// Callers must hold the _listTasks lock. Selects tasks of the current ActionType in
        /// Polling, Ended or AttemptingEndAction; tasks in Initializing, WaitForPoll or a cleared
        /// state, and tasks without parameters or a DB task, are skipped.
        /// </summary>
        private List<EntityAsyncTask> GetCurrentActionTypeTasks()
        {
            List<EntityAsyncTask> currentActionTypeTasks = new List<EntityAsyncTask>();

            foreach (EntityAsyncTask entityAsyncTask in _listTasks.Values)
            {
                if (entityAsyncTask.Parameters != null
                    && entityAsyncTask.Parameters.DbAsyncTask != null
                    && entityAsyncTask.Parameters.DbAsyncTask.action_type == ActionType)
                {
                    if (entityAsyncTask.State == AsyncTaskState.Polling || entityAsyncTask.State == AsyncTaskState.Ended
                        || entityAsyncTask.State == AsyncTaskState.AttemptingEndAction)
                    {
                        currentActionTypeTasks.Add(entityAsyncTask);
                    }
                }
            }

            return currentActionTypeTasks;
        }

        /// <summary>
        /// True only when every current-type task is Ended: one Ended and two Polling gives false.
        /// An empty selection also gives true.
        /// </summary>
        public bool ShouldEndAction()
        {
            bool shouldEndAction = true;
            List<EntityAsyncTask> currentActionTypeTasks;

            lock (_listTasks)
            {
                currentActionTypeTasks = GetCurrentActionTypeTasks();
                foreach (EntityAsyncTask entityAsyncTask in currentActionTypeTasks)
                {
                    if (entityAsyncTask.State != AsyncTaskState.Ended)
                    {
                        shouldEndAction = false;
                        break;
                    }
                }
            }

            return shouldEndAction;
        }

        /// <summary>
        /// Moving tasks out of Ended makes ShouldEndAction false, so only one EndAction is queued
        /// per round.
        /// </summary>
        public void MarkAllWithAttemptingEndAction()
        {
            List<EntityAsyncTask> currentActionTypeTasks;

            lock (_listTasks)
            {
                currentActionTypeTasks = GetCurrentActionTypeTasks();
                foreach (EntityAsyncTask entityAsyncTask in currentActionTypeTasks)
                {
                    entityAsyncTask.State = AsyncTaskState.AttemptingEndAction;
                }

            }
        }

        /// <summary>
        /// Builds a new snapshot on each read, pairing each current-type task's last status with
        /// its parameters and updating its status access time first.
        /// </summary>
        public EndedTasksInfo EndedTasksInfo
        {
            get
            {
                EndedTasksInfo endedTasksInfo = new EndedTasksInfo();
                List<EndedTaskInfo> endedTasks = new List<EndedTaskInfo>();
                List<EntityAsyncTask> currentActionTypeTasks;

                lock (_listTasks)
                {
                    currentActionTypeTasks = GetCurrentActionTypeTasks();

                    foreach (EntityAsyncTask entityAsyncTask in currentActionTypeTasks)
                    {
                        // If the status was not requested and accessed externally until now - run 'SetLastStatusAccessTime'
                        entityAsyncTask.SetLastStatusAccessTime();

                        EndedTaskInfo endedTaskInfo = new EndedTaskInfo();
                        endedTaskInfo.TaskStatus = entityAsyncTask.LastTaskStatus;
                        endedTaskInfo.TaskParameters = entityAsyncTask.Parameters;

                        endedTasks.Add(endedTaskInfo);
                    }

                    endedTasksInfo.TasksInfo = endedTasks;
                }
                return endedTasksInfo;
            }
        }

        public int TasksCountCurrentActionType
        {
            get
            {
                int tasksCountCurrentActionType = 0;
                List<EntityAsyncTask> currentActionTypeTasks;

                lock (_listTasks)
                {
                    currentActionTypeTasks = GetCurrentActionTypeTasks();
                    tasksCountCurrentActionType = currentActionTypeTasks.Count;
                }

                return tasksCountCurrentActionType;
            }
        }

        /// <summary>
        /// Resets current-type tasks, including those in AttemptingEndAction, to Ended so a later
        /// ShouldEndAction call can succeed again.
        /// </summary>
        public void Repoll()
        {
            List<EntityAsyncTask> currentActionTypeTasks;

            lock (_listTasks)
            {
                currentActionTypeTasks = GetCurrentActionTypeTasks();
                foreach (EntityAsyncTask entityAsyncTask in currentActionTypeTasks)
                {
                    entityAsyncTask.State = AsyncTaskState.Ended;
                }
            }
        }

        /// <summary>
        /// The next task is started while still holding the lock, as StartPollingNextTask requires.
        /// </summary>
        public void ClearTasks()
        {
            List<EntityAsyncTask> currentActionTypeTasks;

            lock (_listTasks)
            {
                currentActionTypeTasks = GetCurrentActionTypeTasks();

                foreach (EntityAsyncTask entityAsyncTask in currentActionTypeTasks)
                {
                    entityAsyncTask.ClearAsyncTask();
                }

                StartPollingNextTask();
            }
        }

        /// <summary>
        /// Start polling new task - must be executed within lock of _listTasks
        /// </summary>
        private void StartPollingNextTask()
        {
            // Starts at most one task: whichever WaitForPoll task with a DB task the dictionary
            // enumerates first. ActionType is reset to Unknown so StartPollingTask adopts that
            // task's type. If no task is waiting, ActionType is left unchanged.
            foreach (EntityAsyncTask currentEntityAsyncTask in _listTasks.Values)
            {
                if (currentEntityAsyncTask.State == AsyncTaskState.WaitForPoll
                    && currentEntityAsyncTask.Parameters != null
                    && currentEntityAsyncTask.Parameters.DbAsyncTask != null)
                {
                    QLogger.Instance.InfoFormat("EntityMultiAsyncTasks::StartPollingNextTask: Starting to poll next task (task ID: '{0}', action type '{1}')", currentEntityAsyncTask.TaskID, currentEntityAsyncTask.Parameters.DbAsyncTask.action_type);
                    // Reset current action type - in order to change it
                    ActionType = VdcActionType.Unknown;

                    // Don't forget to start polling the task - that's the whole idea...
                    StartPollingTask(currentEntityAsyncTask.TaskID);
                    break;
                }
            }
        }

        /// <summary>
        /// The lock may already be held when this is reached from ClearTasks, which the re-entrant
        /// C# lock permits. A task with no parameters or DB task only logs a warning and changes no
        /// state.
        /// </summary>
        internal void StartPollingTask(Guid TaskID)
        {
            lock (_listTasks)
            {
                if (_listTasks.ContainsKey(TaskID)
                    && _listTasks[TaskID].Parameters != null
                    && _listTasks[TaskID].Parameters.DbAsyncTask != null)
                {
                    // With no current type, the requested task's type becomes current, and every
                    // Initializing or WaitForPoll task of that type moves to Polling together.
                    if (ActionType == VdcActionType.Unknown)
                    {
                        // Setting current action type, since it will determine whether the tasks should
                        // be grouped together (have the same action_type).
                        ActionType = _listTasks[TaskID].Parameters.DbAsyncTask.action_type;
                        QLogger.Instance.InfoFormat("EntityMultiAsyncTasks::StartPollingTask: Current Action Type for entity '{0}' is '{1}' (determined by task '{2}')",
                                                    ContainerId, ActionType, TaskID);

                        // Set all pending tasks that have the same action type as the task which its state just changed to Polling
                        foreach (EntityAsyncTask currentEntityAsyncTask in _listTasks.Values)
                        {
                            if (currentEntityAsyncTask.Parameters != null
                                    && currentEntityAsyncTask.Parameters.DbAsyncTask != null
                                    && currentEntityAsyncTask.Parameters.DbAsyncTask.action_type == ActionType)
                            {
                                // Theoretically, the task could end while we did not receive the callback, but during
                                // endaction we checked that everything was done, so it's safe to restart polling the task
                                if (currentEntityAsyncTask.State == AsyncTaskState.Initializing
                                    || currentEntityAsyncTask.State == AsyncTaskState.WaitForPoll)
                                {
                                    currentEntityAsyncTask.State = AsyncTaskState.Polling;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a type already current, for example A while a task of type B asks
                        // to poll, B's Initializing tasks become WaitForPoll and wait until A's
                        // tasks are cleared.
                        VdcActionType taskActionType = _listTasks[TaskID].Parameters.DbAsyncTask.action_type;
                        // Marking pending tasks, which have the same action type as the task
                        // that was asked to start polling, as WaitForPoll.
                        foreach (EntityAsyncTask currentEntityAsyncTask in _listTasks.Values)
                        {
                            if (currentEntityAsyncTask.Parameters != null
                                && currentEntityAsyncTask.Parameters.DbAsyncTask != null
                                && currentEntityAsyncTask.Parameters.DbAsyncTask.action_type == taskActionType
                                && currentEntityAsyncTask.State == AsyncTaskState.Initializing)
                            {
                                currentEntityAsyncTask.State = AsyncTaskState.WaitForPoll;
                            }
                        }
                    }
                }
                else
                {
                    QLogger.Instance.WarnFormat("EntityMultiAsyncTasks::StartPollingTask: For some reason, task '{0}' has no parameters or no DB task - we don't know its action type", TaskID);

                }
            }
        }


        /// <summary>
        /// True only when every attached task is Cleared or ClearFailed; a group with no tasks also
        /// counts as cleared.
        /// </summary>
        public bool AllCleared
        {
            get
            {
                lock (_listTasks)
                {
                    foreach (EntityAsyncTask entityAsyncTask in _listTasks.Values)
                    {
                        if (entityAsyncTask.State != AsyncTaskState.Cleared && entityAsyncTask.State != AsyncTaskState.ClearFailed)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
    }
}
