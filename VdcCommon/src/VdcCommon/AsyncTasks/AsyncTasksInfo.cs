using System;
using System.Collections.Generic;
using VdcDAL;

namespace VdcCommon.AsyncTasks
{
    /// <summary>
    /// Contains information and parameters of a single ended task
    /// </summary>
    [Serializable]
    public class EndedTaskInfo
    {
        public AsyncTaskStatus TaskStatus { get; set; }

        public AsyncTaskParameters TaskParameters { get; set; }
    }

    /// <summary>
    /// contains a list of EndedTaskInfo objects
    /// </summary>
    [Serializable]
    public class EndedTasksInfo
    {
        /// <summary>
        /// The list is not created by the constructor, so TasksInfo is null until it is assigned.
        /// </summary>
        public List<EndedTaskInfo> TasksInfo { get; set; }
        public bool CommandShouldBeLogged
        {
            get;
            set;
        }

        /// <summary>
        /// Logging is on by default, so a caller must clear CommandShouldBeLogged to suppress it.
        /// </summary>
        public EndedTasksInfo()
        {
            CommandShouldBeLogged = true;
        }
    }
}
