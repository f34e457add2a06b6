using System;
using System.Runtime.Serialization;

namespace VdcCommon.AsyncTasks
{
    /// <summary>
    /// This class contain the creation information of the task. The ID identify the task
    /// uniquely, the task type tells which type of task it is and the storage pool
    /// identifies the pool the task belongs to.
    /// </summary>
    [DataContract]
    public class AsyncTaskCreationInfo
    {
        /// <summary>
        /// TaskID identifies the task uniquely. StoragePoolID ties the task to the pool it belongs
        /// to.
        /// </summary>
        [DataMember]
        public Guid TaskID { get; set; }
        [DataMember]
        public AsyncTaskType TaskType { get; set; }
        [DataMember]
        public Guid StoragePoolID { get; set; }

        public AsyncTaskCreationInfo(Guid taskID, AsyncTaskType taskType , Guid storagePoolID)
        {
            this.TaskID = taskID;
            this.TaskType = taskType;
            this.StoragePoolID = storagePoolID;
        }

        /// <summary>
        /// The parameterless constructor leaves both ids as Guid.Empty and TaskType at its default
        /// value.
        /// </summary>
        public AsyncTaskCreationInfo()
        {
        }
    }
}
