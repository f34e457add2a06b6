/*
 * Reads the tags linked to the parameters' GroupId directly through the DbFacade singleton, not
 * through TagsDirector. It returns that result unchanged.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetTagsByUserGroupIdQuery : QueriesCommandBase
    {
        internal GetTagsByUserGroupIdQuery(GetTagsByUserGroupIdParameters parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagsByUserGroupId((Parameters as GetTagsByUserGroupIdParameters).GroupId); ;
        }
    }
}
