/*
 * Adds a bookmark from a required name and value. It first queries by name to make sure none
 * exists, then runs the AddBookmark action, then queries by name again and writes the stored
 * bookmark to the pipeline.
 */
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(System.Management.Automation.VerbsCommon.Add, "Bookmark", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Bookmark : PSBookmarkCmdlet
    {
        string _Name = null;
        /// <summary>
        /// Both parameters take pipeline input, by value and by property name, and must not be
        /// empty.
        /// </summary>
        [System.Management.Automation.Parameter(Position = 0, ParameterSetName = "details",
            Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        string _value = null;
        [System.Management.Automation.Parameter(Position = 1, ParameterSetName = "details",
            Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddBookmark";
        }

        protected override void QProcessRecord()
        {
            VdcQueryReturnValue retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(_Name));
            // Only a non-null result with no value counts as free. An existing bookmark, and also
            // a null query result, go to the "already exists" error.
            if ((retValue != null) && (retValue.ReturnValue == null))
            {
                bookmarks bkmrk = new bookmarks(_Name, _value, -1);
                RunAction(VdcActionType.AddBookmark, new BookmarksOperationParameters(bkmrk));
                // Reading back by name writes the backend's stored copy instead of the local
                // bkmrk; if that read finds nothing, nothing is written.
                retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(_Name));
                if (retValue != null && retValue.ReturnValue != null)
                {
                    WriteObject(new CLIBookmark((bookmarks)retValue.ReturnValue));
                }
            }
            else
            {
                ThrowErrorInvalidArgument("Bookmark already exists", _Name);
            }
        }
    }
}
