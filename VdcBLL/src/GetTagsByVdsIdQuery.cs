/*
 * Returns the tags attached to the host whose id is in the parameters, read through DbFacade with
 * no further filtering.
 */
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTagsByVdsIdQuery : QueriesCommandBase
    {
        internal GetTagsByVdsIdQuery(GetTagsByVdsIdParameters parameters) : base(parameters)
        { }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagsByVdsId((Parameters as GetTagsByVdsIdParameters).VdsId);
        }
    }
}
