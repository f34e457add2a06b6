/*
 * Lists the states of an async task, from initializing through polling to clearing.
 */
using VdcCommon.AsyncTasks;
using VdcDAL;

namespace VdcBLL
{
    internal enum AsyncTaskState
    {
        Initializing,
        WaitForPoll,
        Polling,
        Ended,
        AttemptingEndAction,
        ClearFailed,
        Cleared
    }

}
