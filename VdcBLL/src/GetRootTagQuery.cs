/*
 * Returns the root tag held by the TagsDirector singleton as the query result. The query
 * parameters are not read.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetRootTagQuery : QueriesCommandBase
    {
        internal GetRootTagQuery(VdcQueryParametersBase parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = TagsDirector.Instance.GetRootTag();
        }
    }
}
