/*
 * Asks the AsyncTaskManager singleton to poll the task IDs listed in the parameters. It returns
 * the polled statuses unchanged as the query result.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTasksStatusesByTasksIDsQuery : QueriesCommandBase
    {
        internal GetTasksStatusesByTasksIDsQuery(GetTasksStatusesByTasksIDsParameters parameters) : base(parameters) {}

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue =
                AsyncTaskManager.Instance.PollTasks((Parameters as GetTasksStatusesByTasksIDsParameters).TasksIDs);
        }
    }
}
