/*
 * Reads the tags linked to the parameters' VmId directly through the DbFacade singleton, not
 * TagsDirector. It returns them unchanged as the query result.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetTagsByVmIdQuery : QueriesCommandBase
    {
        internal GetTagsByVmIdQuery(GetTagsByVmIdParameters parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagsByVmId((Parameters as GetTagsByVmIdParameters).VmId);
        }
    }
}
