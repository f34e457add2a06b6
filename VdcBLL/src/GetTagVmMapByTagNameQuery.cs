/*
 * Returns the database's tag-to-VM map entries for the tag name in the parameters, read through
 * DbFacade with no further filtering.
 */
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTagVmMapByTagNameQuery : QueriesCommandBase
    {
        internal GetTagVmMapByTagNameQuery(GetTagVmMapByTagNameParameters parameters) : base(parameters)
        { 
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagVmMapByTagName((Parameters as GetTagVmMapByTagNameParameters).TagName);
        }
    }
}
