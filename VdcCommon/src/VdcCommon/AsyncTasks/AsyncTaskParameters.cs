using System;
using VdcDAL;

namespace VdcCommon.AsyncTasks
{
    /// <summary>
    /// What a storage task is created from: the task as the storage created it and its stored
    /// record (the action and parameters that started it).
    /// </summary>
    [Serializable]
    public class AsyncTaskParameters
    {
        public AsyncTaskParameters(AsyncTaskCreationInfo creationInfo, async_tasks dbAsyncTask)
        {
            CreationInfo = creationInfo;
            DbAsyncTask = dbAsyncTask;
        }

        public AsyncTaskCreationInfo CreationInfo { get; set; }

        public async_tasks DbAsyncTask { get; set; }

        public Guid TaskID
        {
            get { return CreationInfo.TaskID; }
        }

        public Guid StoragePoolID
        {
            get { return CreationInfo.StoragePoolID; }
        }

        /// <summary>
        /// The entity the task works on, as its action's parameters name it; tasks on one entity
        /// are ended together.
        /// </summary>
        public object EntityId
        {
            get { return DbAsyncTask.action_parameters == null ? null : DbAsyncTask.action_parameters.EntityId; }
            set { DbAsyncTask.action_parameters.EntityId = value; }
        }
    }
}
