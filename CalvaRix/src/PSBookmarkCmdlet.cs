/*
 * Base class for the bookmark cmdlets. It gives them shared lookups by name or by id that run
 * backend queries and turn a miss into an ObjectNotFound error. The Write helpers fetch a bookmark
 * and write it to the pipeline as a CLIBookmark only when one is found.
 */
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    public abstract class PSBookmarkCmdlet : PSCmdlet
    {
        protected bookmarks GetBookmarkByName(string BookmarName)
        {
            // An empty name skips the query and returns null without an error. A null name is not
            // equal to string.Empty, so it is still sent to the query.
            if (BookmarName != string.Empty)
            {
                VdcQueryReturnValue retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(BookmarName));
                if (retValue != null && retValue.ReturnValue != null)
                {
                    return ((bookmarks)retValue.ReturnValue);
                }
                else
                {
                    ThrowError(string.Format("Can't find bookmark with name {0}", BookmarName), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
            }
            return null;
        }

        protected bookmarks GetBookmarkById(int Id, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue retValue = Frontend.RunQuery(VdcQueryType.GetBookmarkById, new GetBookmarkByIdParameters(Id));
            // Unlike the name lookup, this also requires Succeeded. A failure is reported only
            // when ThrowErrorOnFailure is true; otherwise null comes back quietly.
            if (retValue != null && retValue.Succeeded && retValue.ReturnValue != null)
            {
                return ((bookmarks)retValue.ReturnValue);
            }
            else
            {
                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("Can't find bookmark with id {0}", Id), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
            }
            return null;
        }

        protected void WriteBookmarkById(int Id, bool ThrowErrorOnFailure)
        {
            bookmarks bkmrk = GetBookmarkById(Id, ThrowErrorOnFailure);
            if (bkmrk != null)
            {
                WriteObject(new CLIBookmark(bkmrk));
            }
        }
        
        protected void WriteBookmarkByName(string Name, bool ThrowErrorOnFailure)
        {
            bookmarks bkmrk = GetBookmarkByName(Name);
            if (bkmrk != null)
            {
                WriteObject(new CLIBookmark(bkmrk));
            }
        }
    }
}
