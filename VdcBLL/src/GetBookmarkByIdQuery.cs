/*
 * Returns the bookmark whose id is in GetBookmarkByIdParameters, as DbFacade gives it; the direct
 * cast throws if the parameters are of another type.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetBookmarkByIdQuery : QueriesCommandBase
    {
        internal GetBookmarkByIdQuery(GetBookmarkByIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetBookmarkById(((GetBookmarkByIdParameters)Parameters).BookmarkId);
        }
    }
}
