/*
 * Task-related cmdlets plus the bookmark wrapper. Get-LastCommandTasks writes one CLITask for each
 * id in TaskIdList. Get-TasksStatus turns the given tasks' id strings into Guids, asks the backend
 * for all their statuses in one query and writes each status value. Both cmdlets report failures
 * under their own error type strings. CLIBookmark wraps a bookmark record, with an internal
 * constructor for existing records and a static factory for new ones.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;
using VdcAction = VdcCommon.VdcAction;
using VdcActions = VdcFrontend.Frontend;
using VdcAsyncTasks = VdcCommon.AsyncTasks;
using VdcQueries = VdcCommon.VdcQueries;
namespace CalvaRix
{
    /// <summary>
    /// Shared base for the task cmdlets; it adds nothing to PSCmdlet.
    /// </summary>
    public abstract class CLITaskCmdlet : PSCmdlet
    {
    }

    [System.Management.Automation.Cmdlet(VerbsCommon.Get, "LastCommandTasks", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Last_Command_Tasks : CLITaskCmdlet
    {
        protected override string getErrorType()
        {
            return "UnableToGetLastCommandTasks";
        }

        protected override void QProcessRecord()
        {
            // A null list writes nothing and raises no error.
            if (TaskIdList != null)
            {
                foreach (Guid taskId in TaskIdList)
                {
                    WriteObject(new CLITask(taskId));
                }
            }
        }
    }

    [System.Management.Automation.Cmdlet(VerbsCommon.Get, "TasksStatus", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Tasks_Status : CLITaskCmdlet
    {

        #region Parameters

        [Parameter(
         Position = 0,
         ParameterSetName = "details",
         Mandatory = true,
         ValueFromPipelineByPropertyName = true,
         HelpMessage = "Task Id List"
         )]
        public List<CLITask> CommandTaskIdList
        {
            get;
            set;
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToGetTasksStatus";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":

                    List<Guid> tasksIDsList = new List<Guid>();
                    foreach (CLITask task in CommandTaskIdList)
                    {

                        // TaskId is a string; text that is not a GUID makes the Guid constructor
                        // throw before any query runs.
                        tasksIDsList.Add(new Guid(task.TaskId));
                    }

                    // All ids go into one query, so a single call covers the whole list.
                    VdcQueries.VdcQueryReturnValue returnValue = VdcActions.RunQuery(VdcQueries.VdcQueryType.GetTasksStatusesByTasksIDs, new VdcQueries.GetTasksStatusesByTasksIDsParameters(tasksIDsList));
                    // A null or failed result writes nothing and raises no error.
                    if (returnValue != null)
                    {
                        if (returnValue.Succeeded)
                        {
                            // The cast expects a list of AsyncTaskStatus and throws if the query
                            // returns another type.
                            List<VdcAsyncTasks.AsyncTaskStatus> commandReturnValue = (List<VdcAsyncTasks.AsyncTaskStatus>)returnValue.ReturnValue;

                            foreach (VdcAsyncTasks.AsyncTaskStatus val in commandReturnValue)
                            {
                                CLITaskStatus currTaskStatus = new CLITaskStatus(val);
                                // Only the Status value is written, not the CLITaskStatus wrapper.
                                WriteObject(currTaskStatus.Status);
                            }

                        }
                    }
                    break;
                default:
                    // Details is the only parameter set, so any other set name is reported as
                    // invalid.
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }
    }

    [Serializable]
    public class CLIBookmark : CLIObject
    {
         /// <summary>
         /// The third argument becomes the bookmark value; for example, create(3, "a", "b") gives
         /// Name "a" and Value "b".
         /// </summary>
         public static CLIBookmark create(int id, string name, string description)
        {
            return new CLIBookmark(id, name, description);
       }
 
         #region Private Fields
         /// <summary>
         /// Default record that the private constructor fills; the internal constructor replaces
         /// it.
         /// </summary>
         internal VdcDAL.bookmarks _bookmark = new VdcDAL.bookmarks(); 

        #endregion Private Fields

        #region Constructors

        internal CLIBookmark(VdcDAL.bookmarks a_bookmark)
        {
            _bookmark = a_bookmark;
        }

        /// <summary>
        /// Returns the held record itself, so it carries any Name or Value edits made through this
        /// wrapper.
        /// </summary>
        internal VdcDAL.bookmarks ToVdcDALBookmarks()
        {
            return _bookmark;
        }

        private CLIBookmark(int id, string name, string value)
        {
            _bookmark.bookmark_id = id;
            _bookmark.bookmark_name = name;
            _bookmark.bookmark_value = value;
            
        }

        #endregion Constructors

        #region Public Fields

        /// <summary>
        /// Read-only here; only the constructors set the id.
        /// </summary>
        public int BookmarkID
        {
            get { return _bookmark.bookmark_id; }
        }

        public string Name
        {
            get { return _bookmark.bookmark_name; }
            set { _bookmark.bookmark_name = value; }
        }

        public string Value
        {
            get { return _bookmark.bookmark_value; }
            set { _bookmark.bookmark_value = value; }
        }
        #endregion Public Fields


    }
}
