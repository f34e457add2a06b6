/*
 * Reads the tags linked to the parameters' UserId directly through the DbFacade singleton, not
 * TagsDirector. It returns that result unchanged as the query result.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetTagsByUserIdQuery : QueriesCommandBase
    {
        internal GetTagsByUserIdQuery(GetTagsByUserIdParameters parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagsByUserId((Parameters as GetTagsByUserIdParameters).UserId);
        }
    }
}
