using System;
using System.Runtime.Serialization;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;

namespace VdcDAL
{
    /// <summary>
    /// The stored record of a storage task: the action that started it, with its parameters, so
    /// the action can be ended when the task ends, even after a restart.
    /// </summary>
    [Serializable, DataContract]
    public class async_tasks
    {
        public async_tasks()
        {
        }

        public async_tasks(VdcActionType action_type, AsyncTaskResultEnum result, AsyncTaskStatusEnum status, Guid task_id, VdcActionParametersBase action_parameters)
        {
            this.action_type = action_type;
            this.result = result;
            this.status = status;
            this.task_id = task_id;
            this.action_parameters = action_parameters;
        }

        [DataMember]
        public VdcActionType action_type { get; set; }

        [DataMember]
        public AsyncTaskResultEnum result { get; set; }

        [DataMember]
        public AsyncTaskStatusEnum status { get; set; }

        [DataMember]
        public Guid task_id { get; set; }

        [DataMember]
        public VdcActionParametersBase action_parameters { get; set; }
    }
}
