/*
 * Writes bookmarks by name, by id, or all of them when neither is given. Name takes precedence
 * over Id. Both single lookups report a missing bookmark as an ObjectNotFound error, while listing
 * all writes nothing when none exist.
 */
using VdcCommon.VdcQueries;
using VdcFrontend;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(System.Management.Automation.VerbsCommon.Get, "Bookmark", DefaultParameterSetName = "name")]
    public class PSCmdlet_Get_Bookmark : PSBookmarkCmdlet
    {

        [System.Management.Automation.Parameter(Position = 0, ParameterSetName = "Name",
            Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public string Name { get; set; }

        /// <summary>
        /// Id is nullable so that an unset value can be told apart from id 0.
        /// </summary>
        [System.Management.Automation.Parameter(Position = 1, ParameterSetName = "Id",
            Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int? Id { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetBookmark";
        }

        protected override void QProcessRecord()
        {
            // An empty string is treated like no name, so the cmdlet moves on to Id or to the full
            // list.
            if(!string.IsNullOrEmpty(Name))
            {
                WriteBookmarkByName(Name, true);
                return;
            }
            if(Id != null)
            {
                WriteBookmarkById(Id.Value, true);
                return;
            }
            WriteAllBookmarks();
        } 

        protected void WriteAllBookmarks()
        {
            List<bookmarks> bkmrksList = new List<bookmarks>();
            VdcQueryReturnValue retValue = Frontend.RunQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase());
            // Needs a successful query with a non-empty list; otherwise nothing is written and no
            // error is raised.
            if (retValue != null && retValue.Succeeded && retValue.ReturnValue!= null && ((List<bookmarks>)retValue.ReturnValue).Count > 0)
            {
                
                foreach (bookmarks bkmrk in (List<bookmarks>)retValue.ReturnValue)
                {
                   WriteObject(new CLIBookmark(bkmrk));
                }
            }
        }
    }
}
