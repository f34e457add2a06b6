/*
 * Returns all stored bookmarks exactly as DbFacade.GetAllBookmarks gives them; no parameter values
 * are read.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetAllBookmarksQuery : QueriesCommandBase
    {
        internal GetAllBookmarksQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllBookmarks();
        }
    }
}
