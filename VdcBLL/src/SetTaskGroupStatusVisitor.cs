using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Puts the result of a group of ended tasks (true when every task of the group succeeded) into
    /// the action parameters of the command that started them and into each of their image
    /// parameters, so EndAction ends the command with success or failure (CommandBase reads
    /// TaskGroupSuccess). Written for the build: EntityAsyncTask uses it and no file declared it.
    /// </summary>
    internal class SetTaskGroupStatusVisitor : IEndedTaskVisitor
    {
        private readonly bool _taskGroupSuccess;

        internal SetTaskGroupStatusVisitor(bool taskGroupSuccess)
        {
            _taskGroupSuccess = taskGroupSuccess;
        }

        public bool Visit(EndedTaskInfo taskInfo, VdcActionParametersBase parameters)
        {
            parameters.TaskGroupSuccess = _taskGroupSuccess;
            // false: VdcActionParametersBase.Accept then goes on to the child parameters.
            return false;
        }
    }
}
