/*
 * Returns the bookmark with the name in GetBookmarkByNameParameters, as DbFacade gives it; the
 * direct cast throws if the parameters are of another type.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetBookmarkByNameQuery : QueriesCommandBase
    {
        internal GetBookmarkByNameQuery(GetBookmarkByNameParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetBookmarkByName(((GetBookmarkByNameParameters)Parameters).BookmarkName);
        }
    }
}
