/*
 * Tracks asynchronous tasks grouped by the entity (container) they belong to, and runs one shared
 * EndAction for a group once every task of the group's current action type has ended. Each task
 * registers itself in a static map of per-container EntityMultiAsyncTasks objects when it is
 * constructed, and defers polling decisions to that group. The success, failure and does-not-exist
 * callbacks all funnel into EndActionIfNecessary, which queues EndCommandAction on the thread
 * pool. HandleEndActionResult then either repolls the group or clears its tasks, and drops the
 * group from the map once all its tasks are cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class EntityAsyncTask : SPMAsyncTask
    {
        /// <summary>
        /// Number of EndCommandAction work items queued but not yet finished: incremented before
        /// queueing in EndActionIfNecessary and decremented in EndCommandAction's finally block.
        /// </summary>
        public static int EndActionsInProgress
        {
            get { return _endActionsInProgress; }
        }

        /// <summary>
        /// Guards _multiTasksByEntities. HandleEndActionResult takes this lock before the group's
        /// own _listTasks lock (via AllCleared), so nesting is in that order.
        /// </summary>
        protected static object _lockObject = new object();

        /// <summary>
        /// One group per container ID, shared by every EntityAsyncTask of that container; added by
        /// the first task's constructor and removed only when all of its tasks are cleared.
        /// </summary>
        private static Dictionary<object, EntityMultiAsyncTasks> _multiTasksByEntities = new Dictionary<object, EntityMultiAsyncTasks>();
        private static int _endActionsInProgress = 0;

        private EntityMultiAsyncTasks GetEntityMultiAsyncTasks()
        {
            return GetEntityMultiAsyncTasksByContainerId(ContainerId);
        }

        /// <summary>
        /// Returns null both when the container has no entry and when its entry is null, so callers
        /// must handle a missing group.
        /// </summary>
        private static EntityMultiAsyncTasks GetEntityMultiAsyncTasksByContainerId(object containerID)
        {
            EntityMultiAsyncTasks ret = null;
            lock (_lockObject)
            {
                if (_multiTasksByEntities.ContainsKey(containerID)
                    && _multiTasksByEntities[containerID] != null)
                {
                    ret = _multiTasksByEntities[containerID];
                }
            }
            return ret;
        }

        /// <summary>
        /// Creates the container's group if this is its first task, then attaches this task to it;
        /// AttachTask ignores a task ID already present.
        /// </summary>
        internal EntityAsyncTask(AsyncTaskParameters parameters) : base(parameters)
        {            
            lock (_lockObject)
            {
                if (!_multiTasksByEntities.ContainsKey(ContainerId))
                {
                    QLogger.Instance.InfoFormat("EntityAsyncTask::Adding EntityMultiAsyncTasks object for entity '{0}'", ContainerId);
                    _multiTasksByEntities.Add(ContainerId, new EntityMultiAsyncTasks(ContainerId));
                }
            }

            // Attaching current task to matching EntityMultiAsyncTasks object
            EntityMultiAsyncTasks entityInfo = GetEntityMultiAsyncTasks();
            entityInfo.AttachTask(this);
        }

        /// <summary>
        /// Polling is routed through the group, which decides from the action type whether this
        /// task polls now or waits behind another action type.
        /// </summary>
        protected override void ConcreteStartPollingTask()
        {
            EntityMultiAsyncTasks entityInfo = GetEntityMultiAsyncTasks();
            entityInfo.StartPollingTask(TaskID);
        }

        /// <summary>
        /// The order is log, then the overridable per-task hook, then the group-level check, so a
        /// derived class's hook runs before any EndAction is queued.
        /// </summary>
        protected override void OnTaskEndSuccess()
        {
            LogEndTaskSuccess();
            OnCurrentTaskEndSuccess();
            EndActionIfNecessary();
        }

        /// <summary>
        /// If the group has already been removed, this task is cleared on its own. Otherwise,
        /// marking the group's tasks AttemptingEndAction before queueing means any further end
        /// callback from a sibling sees a non-Ended state in ShouldEndAction and does not queue a
        /// second EndAction.
        /// </summary>
        private void EndActionIfNecessary()
        {
            EntityMultiAsyncTasks entityInfo = GetEntityMultiAsyncTasks();
            if (entityInfo == null)
            {
                QLogger.Instance.WarnFormat("EntityAsyncTask::EndActionIfNecessary: No info is available for entity '{0}', current task ('{1}') was probably created while other tasks were in progress, clearing task.", ContainerId, TaskID);
                ClearAsyncTask();
            }
            else if (entityInfo.ShouldEndAction())
            {
                QLogger.Instance.DebugFormat("EntityAsyncTask::EndActionIfNecessary: All tasks of entity '{0}' has ended -> executing 'EndAction'", ContainerId);
                QLogger.Instance.InfoFormat("EntityAsyncTask::EndAction: Ending action for {0} tasks (entity ID: '{1}'): calling EndAction for action type '{2}'.", entityInfo.TasksCountCurrentActionType, entityInfo.ContainerId, entityInfo.ActionType);
                entityInfo.MarkAllWithAttemptingEndAction();
                Interlocked.Increment(ref _endActionsInProgress);
                ThreadPool.QueueUserWorkItem(new WaitCallback(EndCommandAction));

            }

        }

        /// <summary>
        /// Runs on a thread-pool thread. The group status is true only if every ended task
        /// succeeded: with three tasks where the second failed, the loop stops there with false;
        /// with no tasks it stays true. That status is then applied to this task's action
        /// parameters for each ended task before EndAction is called.
        /// </summary>
        private void EndCommandAction(object data)
        {
            EntityMultiAsyncTasks entityInfo = GetEntityMultiAsyncTasks();

            VdcReturnValueBase vdcReturnValue = null;

            bool taskStatus = true;
            foreach (EndedTaskInfo endedTaskInfo in entityInfo.EndedTasksInfo.TasksInfo)
            {
                taskStatus = endedTaskInfo.TaskStatus.TaskEndedSuccessfully;
                if (!taskStatus)
                {
                    break;
                }
            }

            foreach (EndedTaskInfo endedTaskInfo in entityInfo.EndedTasksInfo.TasksInfo)
            {
                Parameters.DbAsyncTask.action_parameters.Accept(endedTaskInfo, new SetTaskGroupStatusVisitor(taskStatus));
            }

            // An exception from EndAction is logged and leaves vdcReturnValue null, which
            // HandleEndActionResult treats as a retry; the finally block always handles the result
            // and releases the in-progress count.
            try
            {
                QLogger.Instance.InfoFormat("EntityAsyncTask::EndCommandAction [within thread]: Attempting to EndAction '{0}'", entityInfo.ActionType);
                try
                {
                    // End the command action
                    vdcReturnValue = Backend.Instance.EndAction(entityInfo.ActionType, Parameters.DbAsyncTask.action_parameters);
                }
                catch (Exception exc)
                {
                    string errStr = string.Format("EntityAsyncTask::EndCommandAction [within thread]: EndAction for action type {0} threw an exception", entityInfo.ActionType);
                    QLogger.Instance.Error(errStr, exc);

                }
            }
            catch (Exception exc)
            {
                QLogger.Instance.Error("EntityAsyncTask::EndCommandAction [within thread]: An exception has been thrown (not related to 'EndAction' itself)", exc);
            }
            finally
            {
                HandleEndActionResult(entityInfo, vdcReturnValue);
                Interlocked.Decrement(ref _endActionsInProgress);
            }
        }

        /// <summary>
        /// A null result, or a failure flagged EndActionTryAgain, puts the tasks back to Ended so
        /// the group can qualify for EndAction again. Any other result, including a failure without
        /// try-again, clears the tasks; this also starts the next waiting action type. Exceptions
        /// are logged and not rethrown from the pool thread.
        /// </summary>
        private static void HandleEndActionResult(EntityMultiAsyncTasks entityInfo, VdcReturnValueBase vdcReturnValue)
        {
            try
            {
                if (entityInfo != null)
                {
                    QLogger.Instance.InfoFormat("EntityAsyncTask::HandleEndActionResult [within thread]: EndAction for action type '{0}' completed, handling the result.", entityInfo.ActionType);

                    // If the VdcReturnValue is null or indicates a failure that should be retried -> repoll so we could attempt operation again
                    if (vdcReturnValue == null || (!vdcReturnValue.Succeeded && vdcReturnValue.EndActionTryAgain))
                    {
                        QLogger.Instance.DebugFormat("EntityAsyncTask::HandleEndActionResult [within thread]: EndAction for action type {0} hasn't succeeded, not clearing tasks, will attempt again next polling.", entityInfo.ActionType);
                        entityInfo.Repoll();
                    }
                    else
                    {
                        QLogger.Instance.InfoFormat("EntityAsyncTask::HandleEndActionResult [within thread]: EndAction for action type {0} {1}succeeded, clearing tasks.",
                                                    entityInfo.ActionType, vdcReturnValue.Succeeded ? String.Empty : "hasn't ");
                        entityInfo.ClearTasks();
                        lock (_lockObject)
                        {
                            // Checked under _lockObject so the group is removed from the map only
                            // when every task in it is Cleared or ClearFailed; tasks of another
                            // action type keep it alive.
                            if (entityInfo.AllCleared)
                            {
                                QLogger.Instance.InfoFormat("EntityAsyncTask::HandleEndActionResult [within thread]: Removing EntityMultiAsyncTasks object for entity '{0}'",
                                                            entityInfo.ContainerId);
                                _multiTasksByEntities.Remove(entityInfo.ContainerId);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                QLogger.Instance.Error("EntityAsyncTask::HandleEndActionResult [within thread]: an exception has been thrown", exc);
            }
        }

        protected override void OnTaskEndFailure()
        {
            LogEndTaskFailure();
            OnCurrentTaskEndFailure();
            EndActionIfNecessary();
        }

        protected override void OnTaskDoesNotExist()
        {
            LogTaskDoesntExist();
            OnCurrentTaskDoesNotExist();
            EndActionIfNecessary();
        }

        /// <summary>
        /// Empty hooks that derived tasks override to do per-task work when their own task ends.
        /// </summary>
        protected virtual void OnCurrentTaskEndSuccess()
        {
        }

        protected virtual void OnCurrentTaskEndFailure()
        {
        }

        protected virtual void OnCurrentTaskDoesNotExist()
        {
        }



    }
}
