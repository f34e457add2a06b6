/*
 * Keeps an in-memory map of storage-pool async tasks keyed by task id, fed by callers that create
 * tasks and by discovery of tasks already running on a pool, and drives them with two timers. The
 * poll timer polls tasks that still need polling, skips a round while end-actions run, then stops
 * or clears tasks older than the zombie limit. The cache timer is switched on by polling once a
 * task stops needing polls, and evicts tasks that were cleared, or failed to clear, and whose
 * status hasn't been read for the caching time. After eviction, a pool left with no tasks may have
 * its non-operational SPM host handed to SetNonOperationalVds. InitAsyncTaskManager must run
 * before either timer does anything, since it attaches their handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using System.ServiceModel;
using System.Timers;
using VdcCommon.Interfaces;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon.AsyncTasks;
using VdcBackendUtils;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Bound to a remoting synchronization context, so calls made into the single instance through
    /// that context are serialized.
    /// </summary>
    [System.Runtime.Remoting.Contexts.Synchronization]
    internal sealed class AsyncTaskManager : ContextBoundObject
    {
        /// <summary>
        /// Built during type initialization, so the three config reads in the constructor happen
        /// the first time the class is touched.
        /// </summary>
        private static readonly AsyncTaskManager _taskManager = new AsyncTaskManager();
        public static AsyncTaskManager Instance { get { return _taskManager; } }

        // The timer that periodically polls our tasks
        private Timer _timer;

        // Our tasks database
        private Dictionary<Guid, SPMAsyncTask> _tasks;

        // The timer that periodically updates the status of old ended tasks
        private Timer _cacheTimer;

        // The time to wait between updates of old ended tasks
        private int _cacheTimeInMinutes;

        private AsyncTaskManager()
        {
            _tasks = new Dictionary<Guid, SPMAsyncTask>();
            // The polling rate is configured in seconds and the timer interval is in milliseconds;
            // a rate of 10 gives 10000. Both timers are created disabled and stay off until a task
            // turns them on.
            _timer = new Timer(Config.GetValue<int>(VdcUtils.ConfigValues.AsyncTaskPollingRate) * 1000);
            _cacheTimer = new Timer(Config.GetValue<int>(VdcUtils.ConfigValues.AsyncTaskStatusCacheRefreshRateInSeconds) * 1000);
            // Used only by CachingOver as the cutoff for evicting ended tasks.
            _cacheTimeInMinutes = Config.GetValue<int>(VdcUtils.ConfigValues.AsyncTaskStatusCachingTimeInMinutes);
        }

        /// <summary>
        /// Only attaches the Elapsed handlers and leaves both timers disabled; calling it a second
        /// time would attach each handler again, so each tick would run it twice.
        /// </summary>
        internal void InitAsyncTaskManager()
        {
            try
            {
                _timer.Enabled = false;
                _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
                _cacheTimer.Enabled = false;
                _cacheTimer.Elapsed += new System.Timers.ElapsedEventHandler(_cacheTimer_Elapsed);

                QLogger.Instance.Info("AsyncTaskManager: Initialization of AsyncTaskManager completed successfully.");
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error("AsyncTaskManager: AsyncTaskManager threw an exception while initializing.", ex);
            }
        }

        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Switched off for the whole round so a slow poll can't overlap the next tick, and
            // switched back on at the end, which restarts the full interval.
            _timer.Enabled = false;

            QLogger.Instance.Debug("AsyncTaskManager::_timer_Elapsed: Time elapsed, about to poll Tasks.");

            // While any end-action runs, the whole round is skipped, including zombie cleanup, and
            // retried one interval later.
            if (EntityAsyncTask.EndActionsInProgress > 0)
            {
                QLogger.Instance.InfoFormat(
                    "AsyncTaskManager::_timer_Elapsed: EndActions are in progress, will poll again in {0} seconds.",
                    _timer.Interval / 1000.0);
            }
            else
            {
                // Each check reads every involved pool from the database, so the second check
                // after polling sees tasks whose ShouldPoll changed during this round.
                if (ThereAreTasksToPoll())
                {
                    PollAndUpdateAsyncTasks();
                    if (ThereAreTasksToPoll())
                    {
                        QLogger.Instance.DebugFormat(
                            "AsyncTaskManager::_timer_Elapsed: Finished polling Tasks, will poll again in {0} seconds.",
                            _timer.Interval / 1000.0);
                    }
                    else
                    {
                        QLogger.Instance.Info(
                            "AsyncTaskManager::_timer_Elapsed: Finished polling Tasks, no tasks left to poll.");
                    }
                }

                // Zombie cleanup runs whenever the map is non-empty, even when nothing was
                // pollable this round.
                if (_tasks.Count > 0)
                {
                    CleanZombieTasks();
                }
            }
            // Re-enabled even when no tasks remain, so the poll timer keeps ticking once started.
            _timer.Enabled = true;
        }

        private void _cacheTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Unlike the poll timer, this one is re-enabled only while tasks remain; otherwise it
            // stays off until PollAndUpdateAsyncTasks sees a task that no longer needs polling.
            _cacheTimer.Enabled = false;
            QLogger.Instance.DebugFormat(
                "AsyncTaskManager::_cacheTimer_Elapsed: Time elapsed, about to update ended tasks (currently {0} tasks in the manager).",
                _tasks.Count);

            RemoveOldAndCleanedTasks();

            if (_tasks.Count > 0)
            {
                QLogger.Instance.DebugFormat(
                    "AsyncTaskManager::_cacheTimer_Elapsed: Removed old ended tasks (currently {0} tasks in the manager), will update again in {1} seconds.",
                    _tasks.Count,
                    _cacheTimer.Interval / 1000.0);
                _cacheTimer.Enabled = true;
            }
            else
            {
                QLogger.Instance.Info(
                    "AsyncTaskManager::_cacheTimer_Elapsed: Removed old ended tasks, no tasks left in manager, stopping cache timer.");
            }
        }

        /// <summary>
        /// True only for tasks in Cleared or ClearFailed whose status was last read before now
        /// minus the caching time. With a caching time of 60 minutes and a last read 90 minutes
        /// ago, the read falls before the cutoff and the task is due for eviction; every other
        /// state returns false, however old.
        /// </summary>
        public bool CachingOver(SPMAsyncTask task)
        {
            if (task.State == AsyncTaskState.Cleared || task.State == AsyncTaskState.ClearFailed)
            {
                return (task.LastAccessToStatusSinceEnd < DateTime.Now.AddMinutes(-_cacheTimeInMinutes));
            }
            else
            {
                return false;
            }
        }

        // This should be used ONLY if the user tries to run a maintenance command and we want to see if there are any active tasks
        // the stop them
        public bool HasTasksByStoragePoolId(Guid storagePoolID)
        {
            // Matches on pool id alone, so ended and cleared tasks still waiting for eviction
            // count too; compare StoragePoolHasUnclearedTasks.
            bool retval = false;

            if (_tasks != null)
            {
                foreach (SPMAsyncTask task in _tasks.Values)
                {
                    if (task.StoragePoolID == storagePoolID)
                    {
                        retval = true;
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Clear tasks that been active for more the a cetain ammount of time
        /// </summary>
        private void CleanZombieTasks()
        {
            // TaskStartTime holds DateTime ticks, so the cutoff is turned into ticks too. With a
            // zombie life of 3000 minutes, any task that started more than 3000 minutes ago is
            // handled below.
            long currentTime = DateTime.Now.AddMinutes(-1 * Config.GetValue<int>(ConfigValues.AsyncTaskZombieTaskLifeInMinutes)).Ticks;

            foreach (SPMAsyncTask task in _tasks.Values)
            {
                if (task.Parameters.DbAsyncTask.action_parameters.TaskStartTime < currentTime)
                {
                    VdcDAL.DbBroker.AuditLogHandling.AuditLogableBase logable = new VdcDAL.DbBroker.AuditLogHandling.AuditLogableBase();
                    logable.AddCustomValue("CommandName", task.Parameters.DbAsyncTask.action_type.ToString());
                    logable.AddCustomValue("Date", new DateTime(task.Parameters.DbAsyncTask.action_parameters.TaskStartTime).ToString());

                    // A task whose last status is neither finished nor unknown is still running
                    // and gets stopped; a finished or unknown one is cleared instead. Each branch
                    // writes its own audit entry with the action type and start time.
                    if (task.LastTaskStatus.Status != AsyncTaskStatusEnum.finished && task.LastTaskStatus.Status != AsyncTaskStatusEnum.unknown)
                    {
                        VdcDAL.DbBroker.AuditLogHandling.AuditLogDirector.log(logable, AuditLogType.TaskStoped);
                        QLogger.Instance.InfoFormat("AsyncTaskManager::CleanZombieTasks: Stoping async task {0} that started at {1}",
                            task.Parameters.DbAsyncTask.action_type, new DateTime(task.Parameters.DbAsyncTask.action_parameters.TaskStartTime));
                        task.StopTask();
                    }
                    else
                    {
                        VdcDAL.DbBroker.AuditLogHandling.AuditLogDirector.log(logable, AuditLogType.TaskCleared);
                        QLogger.Instance.InfoFormat("AsyncTaskManager::CleanZombieTasks: Clearing async task {0} that started at {1}",
                            task.Parameters.DbAsyncTask.action_type, new DateTime(task.Parameters.DbAsyncTask.action_parameters.TaskStartTime));
                        task.ClearAsyncTask();
                    }
                }
            }
        }


        /// <summary>
        /// Counts only tasks with ShouldPoll whose pool is Up. The pool status is cached per call
        /// in spmIsUp, so each pool is read from the database once per call; a pool that no longer
        /// exists counts as not up.
        /// </summary>
        private int NumberOfTasksToPoll()
        {
            int count = 0;
            Dictionary<Guid, bool> spmIsUp = new Dictionary<Guid, bool>();

            foreach (SPMAsyncTask task in _tasks.Values)
            {
                if (task.ShouldPoll)
                {
                    if (!spmIsUp.ContainsKey(task.StoragePoolID))
                    {
                        storage_pool sp = VdcDAL.DbBroker.DbFacade.Instance.GetStoragePoolById(task.StoragePoolID);
                        spmIsUp[task.StoragePoolID] = (sp != null && sp.status == StoragePoolStatus.Up);
                    }
                    if (spmIsUp[task.StoragePoolID])
                        count++;
                }
            }
            return count;
        }

        private bool ThereAreTasksToPoll()
        {
            return (NumberOfTasksToPoll() > 0);
        }

        private void PollAndUpdateAsyncTasks()
        {
            // The task count here triggers another round of pool reads, just for the log line.
            QLogger.Instance.DebugFormat("AsyncTaskManager::PollAndUpdateAsyncTasks: {0} tasks, {1} tasks to poll now", _tasks.Count, NumberOfTasksToPoll());

            // Unlike NumberOfTasksToPoll, this loop doesn't check pool status: any task with
            // ShouldPoll is polled. An exception from one task is logged, and the loop moves on to
            // the next task.
            foreach (SPMAsyncTask task in _tasks.Values.Where(a => a.ShouldPoll))
            {
                try
                {
                    task.PollAndUpdateTask();
                }
                catch (Exception ex)
                {
                    QLogger.Instance.Error(string.Format("AsyncTaskManager::PollAndUpdateAsyncTasks: Polling task '{0}' (Parent Command {1}, Parameters Type {2}) threw an exception.", task.TaskID, task.Parameters.DbAsyncTask.action_type, task.Parameters.GetType().Name), ex);
                }

                // Once a task stops needing polls it becomes a candidate for eviction, so the
                // cache timer is started if it is off.
                if (!task.ShouldPoll && !_cacheTimer.Enabled)
                {
                    _cacheTimer.Enabled = true;
                }
            }
        }

        private IEnumerable<SPMAsyncTask> GetClearedAndOldTasks()
        {
            // Built as a list so the same set is used both for the pool ids and for the filter in
            // RemoveOldAndCleanedTasks.
            List<SPMAsyncTask> oldTasks = new List<SPMAsyncTask>();
            foreach (SPMAsyncTask task in _tasks.Values)
            {
                if (CachingOver(task))
                {
                    oldTasks.Add(task);
                }
            }
            return oldTasks;
        }

        private void RemoveOldAndCleanedTasks()
        {
            IEnumerable<SPMAsyncTask> oldTasks = GetClearedAndOldTasks();

            // The LINQ queries here are lazy. allPools and cleanedPoolsWOTasks are only evaluated
            // in the foreach, after _tasks has been replaced, so poolsOfActiveTasks reads the map
            // without the evicted tasks.
            IEnumerable<Guid> allPools = oldTasks.Select(a => a.StoragePoolID).Distinct();
            // Evicts by building a new dictionary of the remaining tasks and assigning it to
            // _tasks.
            _tasks = _tasks.Where(a => !oldTasks.Contains(a.Value)).ToDictionary(a => a.Key, a => a.Value);
            IEnumerable<Guid> poolsOfActiveTasks = _tasks.Values.Select(a => a.StoragePoolID).Distinct();
            // Only pools that lost tasks and have no task of any state left get handled. If tasks
            // of pools A and B are evicted and B still holds a task, only A is handled.
            IEnumerable<Guid> cleanedPoolsWOTasks = allPools.Where(a => !poolsOfActiveTasks.Contains(a));
            foreach (Guid pool in cleanedPoolsWOTasks)
            {
                QLogger.Instance.InfoFormat("AsyncTaskManager::SetPoolsToNonOperationalIfNecessary: Cleared all tasks of pool {0}.", pool);
                storage_pool sp = VdcDAL.DbBroker.DbFacade.Instance.GetStoragePoolById(pool);
                // A pool with no SPM host assigned is skipped silently.
                if (sp != null && sp.spm_vds_id != null)
                {
                    VDS vds = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(sp.spm_vds_id.Value);
                    if (vds != null && vds.status == VDSStatus.NonOperational)
                    {
                        QLogger.Instance.InfoFormat("AsyncTaskManager::SetPoolsToNonOperationalIfNecessary: vds {0} is spm and non-operational, calling SetNonOperationalVds", vds.vds_name);
                        // SaveToDb is set on the parameters, and ShouldBeLogged is turned off.
                        Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds,
                           new SetNonOperationalVdsParameters(vds.vds_id, VdsMovedToNonOperationalType.General) { SaveToDb = true, ShouldBeLogged = false});
                    }
                    else
                        QLogger.Instance.Info("AsyncTaskManager::SetPoolsToNonOperationalIfNecessary: could not find vds that is spm and non-operational.");
                }
            }
        }

        /// <summary>
        /// Null input is only logged. A new id is stored, and the poll timer starts if the task
        /// already wants polling.
        /// </summary>
        private void AddTaskToManager(SPMAsyncTask task)
        {
            // This is the lowest level command that adds a task to the manager
            // It strongly assumes the task is constructed properly
            // It also ensures that no duplicate tasks are added

            if (task == null)
            {
                QLogger.Instance.Error("AsyncTaskManager::AddTask: Cannot add a null task.");
                return;
            }

            if (!_tasks.ContainsKey(task.TaskID))
            {
                QLogger.Instance.InfoFormat("AsyncTaskManager::AddTask: Adding task '{0}' (Parent Command {1}, Parameters Type {2}), {3}.", 
                    task.TaskID, task.Parameters.DbAsyncTask.action_type, task.Parameters.GetType().Name,
                    (task.ShouldPoll ? "polling started." : "polling hasn't started yet."));
                _tasks.Add(task.TaskID, task);

                if (!_timer.Enabled && task.ShouldPoll)
                {
                    QLogger.Instance.Info("AsyncTaskManager::AddTaskToManager: Added a task that we should poll - starting timer.");
                    _timer.Enabled = true;
                }
            }
            else
            {
                SPMAsyncTask existingTask = _tasks[task.TaskID];
                // For a known id, the stored task is replaced only when it has action type Unknown
                // and the new one has a real type; in every other case the new task is dropped
                // without a log entry.
                if (existingTask.Parameters.DbAsyncTask.action_type == VdcActionType.Unknown && task.Parameters.DbAsyncTask.action_type != VdcActionType.Unknown)
                {
                    // Adding a polling task invokes this case
                    QLogger.Instance.InfoFormat(
                        "AsyncTaskManager::AddTaskToManager: Task '{0}' already exists with action type 'Unknown', now overriding it with action type '{1}'",
                        task.TaskID, task.Parameters.DbAsyncTask.action_type);
                    _tasks[task.TaskID] = task;
                }
            }
        }

        // Entity-specific methods section:
        private List<EntityAsyncTask> GetEntityTasks(Guid id)
        {
            List<EntityAsyncTask> list = new List<EntityAsyncTask>();
            foreach (SPMAsyncTask task in _tasks.Values)
            {
                if (task is EntityAsyncTask)
                {
                    EntityAsyncTask entityTask = (task as EntityAsyncTask);
                    if (id.Equals(entityTask.ContainerId))
                    {
                        list.Add(entityTask);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the new task's id, or Guid.Empty when the factory returns null. If the id
        /// already existed, the id is still returned even though the stored task may be the earlier
        /// one.
        /// </summary>
        public Guid CreateTask(AsyncTaskType taskType, AsyncTaskParameters taskParameters, bool pollingEnabled)
        {
            SPMAsyncTask task = AsyncTaskFactory.Construct(taskType, taskParameters);
            AddTaskToManager(task);

            if (task != null)
            {
                return task.TaskID;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Update the task with parameters
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="actionParameters"></param>
        /// <remarks>
        /// Usually used during CreateTask/Poll/Clear
        /// </remarks>
        public void UpdateTaskWithActionParameters(Guid taskID, VdcActionParametersBase actionParameters)
        {
            // Replaces the action parameters on the task's stored async_tasks record, then calls
            // UpdateAsyncTask on the task; an unknown id is ignored.
            if (_tasks.ContainsKey(taskID))
            {
                // Add action_parameters to task (override existing object)
                async_tasks DbAsyncTask = _tasks[taskID].Parameters.DbAsyncTask;
                DbAsyncTask.action_parameters = actionParameters;
                _tasks[taskID].UpdateAsyncTask();
            }
        }

        public void StartPollingTask(Guid taskID)
        {
            // An unknown id is ignored. Otherwise the task's polling starts and the poll timer is
            // switched on if it is off.
            if (_tasks.ContainsKey(taskID))
            {
                _tasks[taskID].StartPollingTask();
                if (!_timer.Enabled)
                {
                    QLogger.Instance.Info("AsyncTaskManager::StartPollingTask: Starting timer.");
                    _timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Update the status of provided ids and return info from managed ids
        /// </summary>
        /// <param name="taskIdList"></param>
        /// <returns>List of task statuses; ids not in the manager are reported as finished</returns>
        public List<AsyncTaskStatus> PollTasks(List<Guid> taskIdList)
        {
            List<AsyncTaskStatus> list = new List<AsyncTaskStatus>();
            // Doesn't query the tasks; returns each one's last stored status, in input order. A
            // null or empty list gives an empty result.
            if (taskIdList != null && taskIdList.Count > 0)
            {
                // Set TaskStatus for managed tasks
                foreach (Guid taskId in taskIdList)
                {
                    if (_tasks.ContainsKey(taskId))
                    {
                        // Reading a status updates the access time that CachingOver checks, so a
                        // caller that keeps polling an ended task keeps it in the map.
                        _tasks[taskId].SetLastStatusAccessTime();
                        list.Add(_tasks[taskId].LastTaskStatus);
                    }
                    else
                    {
                        QLogger.Instance.WarnFormat("AsyncTaskManager::PollTasks: task ID '{0}' doesn't exist in the manager -> assuming 'finished'.", taskId);
                        list.Add(new AsyncTaskStatus() { Status = AsyncTaskStatusEnum.finished, Result = AsyncTaskResultEnum.success });
                    }
                }
            }
            return list;
        }

        public void AddStoragePoolExistingTasks(storage_pool sp)
        {
            List<AsyncTaskCreationInfo> infos = null;
            try
            {
                // Asks the pool's SPM for all its tasks. A failure is logged and treated like an
                // empty answer.
                infos = (List<AsyncTaskCreationInfo>)(Backend.Instance.ResourceManager.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.SPMGetAllTasksInfo, new IrsBaseVDSCommandParameters(sp.id)).ReturnValue);
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error(string.Format("AsyncTaskManager::AddStoragePoolExistingTasks: Getting existing tasks on Storage Pool {0} failed.", sp.name), ex);
            }

            if (infos != null && infos.Count > 0)
            {
                List<Guid> createdTasks = new List<Guid>();

                // Create SPMAsyncTask for each task and add to manager
                foreach (AsyncTaskCreationInfo info in infos)
                {
                    info.StoragePoolID = sp.id; // Needs to be set explicitly
                    // Ids already in the map are skipped, so existing tasks are neither replaced
                    // nor counted as added; a task the factory can't build is skipped too.
                    if (!_tasks.ContainsKey(info.TaskID))
                    {
                        SPMAsyncTask task = AsyncTaskFactory.Construct(info);
                        if (task == null)
                        {
                            continue;
                        }
                        AddTaskToManager(task);
                        createdTasks.Add(task.TaskID);
                    }
                }

                // Start polling new discovered tasks
                foreach (Guid guid in createdTasks)
                {
                    StartPollingTask(guid);
                }
                QLogger.Instance.InfoFormat("AsyncTaskManager::AddStoragePoolExistingTasks: Discovered {0} tasks on Storage Pool '{1}', {2} added to manager.", infos.Count, sp.name, createdTasks.Count);
            }
            else
            {
                QLogger.Instance.InfoFormat("AsyncTaskManager::AddStoragePoolExistingTasks: Discovered no tasks on Storage Pool {0}", sp.name);
            }
        }

        public void StopStoragePoolTasks(storage_pool sp)
        {
            QLogger.Instance.InfoFormat("AsyncTaskManager::StopStoragePoolTask: Attempting to get and stop tasks on storage pool '{0}'", sp.name);

            // Get all tasks on Storage Pool, add them to Backend, poll them once since it's necessary to determine which ones are finished, which ones are stoppable
            AddStoragePoolExistingTasks(sp);

            // Stop all tasks till they are finished (when the next poll will succeed)
            foreach (SPMAsyncTask task in _tasks.Values.Where(a => a.StoragePoolID == sp.id))
            {
                task.StopTask();
            }
        }

        public void CancelTask(Guid taskID)
        {
            if (_tasks.ContainsKey(taskID))
            {
                QLogger.Instance.InfoFormat("AsyncTaskManager::CancelTask: Attempting to cancel task '{0}'.", taskID);
                _tasks[taskID].StopTask();

                // A stopped task may still need polling to learn its final status, so the poll
                // timer is started if it is off.
                if (_tasks[taskID].ShouldPoll && !_timer.Enabled)
                {
                    QLogger.Instance.Info("AsyncTaskManager::CancelTask: Starting timer");
                    _timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Returns true if the Entity (VM/disk) is being prepared or merged, false otherwise.
        /// </summary>
        /// <param name="id">The id of the vm / entity.</param>
        /// <returns>true if the Entity is being prepared or merged, false otherwise.</returns>
        public bool EntityHasTasks(Guid id)
        {
            // Only EntityAsyncTask entries whose ContainerId equals the id count. True if any of
            // them is in a state other than Cleared or ClearFailed.
            List<EntityAsyncTask> list = GetEntityTasks(id);
            foreach (EntityAsyncTask task in list)
            {
                if (task.State != AsyncTaskState.ClearFailed && task.State != AsyncTaskState.Cleared)
                    return true;
            }
            return false;
        }

        internal bool StoragePoolHasUnclearedTasks(Guid storagePoolId)
        {
            foreach (SPMAsyncTask task in _tasks.Values)
            {
                // Ignores tasks in Cleared or ClearFailed that are still waiting for eviction,
                // unlike HasTasksByStoragePoolId.
                if (task.State != AsyncTaskState.ClearFailed && task.State != AsyncTaskState.Cleared && task.StoragePoolID == storagePoolId)
                    return true;
            }
            return false;
        }
    }
}
