/*
 * Updates a bookmark from a CLIBookmark that is passed in or piped. The object is converted back
 * to a DAL bookmark and sent to the UpdateBookmark action. On success, the stored bookmark is read
 * again by its id and written out.
 */
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcDAL;
namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(System.Management.Automation.VerbsData.Update, "Bookmark", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Update_Bookmark : PSBookmarkCmdlet
    {
        string _name = null;
        
        string _value = null;

        CLIBookmark _bookmarkObject = null;
        /// <summary>
        /// Pipeline input binds by value or by matching property names, so CLIBookmark objects from
        /// the get cmdlet can be piped in.
        /// </summary>
        [System.Management.Automation.Parameter(Position = 0, ParameterSetName = "Object",
            Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNull()]
        public CLIBookmark BookmarkObject
        {
            get { return _bookmarkObject; }
            set { _bookmarkObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddBookmark";
        }

        protected override void QProcessRecord()
        {
            VdcReturnValueBase action_retval;
            switch (ParameterSetName)
            {
                case "detail":
                case "Object":
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;

            }
            action_retval = RunAction(VdcActionType.UpdateBookmark, new BookmarksOperationParameters(BookmarkObject.ToVdcDALBookmarks()));

            if (action_retval != null && action_retval.Succeeded)
            {
                // Reading back by id writes the backend's stored state. Because
                // ThrowErrorOnFailure is true, a bookmark that is missing after a successful
                // update is reported as ObjectNotFound.
                WriteBookmarkById(BookmarkObject.BookmarkID, true);
            }
        }
    }
}
