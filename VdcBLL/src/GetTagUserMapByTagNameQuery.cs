/*
 * Returns the database's tag-to-user map entries for the tag name in the parameters, read through
 * DbFacade with no further filtering.
 */
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTagUserMapByTagNameQuery : QueriesCommandBase
    {
        internal GetTagUserMapByTagNameQuery(GetTagUserMapByTagNameParameters parameters) : base(parameters)
        { 
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagUserMapByTagName((Parameters as GetTagUserMapByTagNameParameters).TagName);
        }
    }
}
