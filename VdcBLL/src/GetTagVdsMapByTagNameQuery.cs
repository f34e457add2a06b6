/*
 * Returns the database's tag-to-host map entries for the tag name in the parameters, read through
 * DbFacade with no further filtering.
 */
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTagVdsMapByTagNameQuery : QueriesCommandBase
    {
        internal GetTagVdsMapByTagNameQuery(GetTagVdsMapByTagNameParameters parameters) : base(parameters)
        { 
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagVdsMapByTagName((Parameters as GetTagVdsMapByTagNameParameters).TagName);
        }
    }
}
