/*
 * Removes a server bookmark given either its name (the "details" set) or a bookmark object (the
 * "object" set). Both paths leave BookmarkObject as the bookmark to remove. The name path sets it
 * from a lookup by name. The object path keeps the caller's object after querying its id. A
 * RemoveBookmark action then runs with that id, and the object is written out only if the action
 * result is non-null and succeeded.
 */
using VdcCommon.VdcQueries;
using VdcFrontend;
using System.Collections.Generic;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(System.Management.Automation.VerbsCommon.Remove, "Bookmark", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Bookmark : PSBookmarkCmdlet
    {
        string _bookmarkName = null;
        [System.Management.Automation.Parameter(ParameterSetName = "details",
            ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public string BookmarkName
        {
            get { return _bookmarkName; }
            set { _bookmarkName = value; }
        }

        CLIBookmark _bookmarkObject = null;

        [System.Management.Automation.Parameter(ParameterSetName = "object",
            ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public CLIBookmark BookmarkObject
        {
            get { return _bookmarkObject;}
            set { _bookmarkObject =value;}
        }
        protected override string getErrorType()
        {
            return "UnableToRemoveBookmark";
        }

        protected override void QProcessRecord()
        {
            VdcQueryReturnValue retValue;
            switch (ParameterSetName)
            {
                case "details":
                    // Resolves the name to a bookmark object that the removal step below uses.
                    retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(_bookmarkName));
                    if (retValue != null && retValue.Succeeded && retValue.ReturnValue != null)
                    {
                        // This replaces the property with a server copy, so the id used for
                        // removal comes from the lookup.
                        BookmarkObject = new CLIBookmark((VdcDAL.bookmarks)retValue.ReturnValue);
                    }
                    else if (retValue != null && retValue.Succeeded)
                    {
                        ThrowErrorInvalidArgument("No such bookmark.", null);
                    }
                    break;
                case "object":
                    // Confirms the object still exists on the server before removal.
                    retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkById, new GetBookmarkByIdParameters(BookmarkObject.BookmarkID));
                    // A null or failed reply does not count as missing; only a successful query
                    // that finds nothing raises the error.
                    if (retValue != null && retValue.Succeeded && retValue.ReturnValue == null) 
                    {
                        ThrowErrorInvalidArgument("No such bookmark.", null);
                    }
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
            // Removal runs only with a resolved object; the removed bookmark is written back to
            // the pipeline on success.
            if (BookmarkObject != null)
            {
                VdcCommon.VdcAction.VdcReturnValueBase action_retval = RunAction(VdcActionType.RemoveBookmark, new BookmarksParametersBase(BookmarkObject.BookmarkID));
                if (action_retval != null && action_retval.Succeeded)
                {
                    WriteObject(BookmarkObject);
                }
            }
        }
    }
}
