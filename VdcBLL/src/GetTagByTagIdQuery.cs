/*
 * Looks up one tag through TagsDirector by the TagId in its GetTagByTagIdParameters and returns
 * whatever that lookup yields as the query result.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetTagByTagIdQuery : QueriesCommandBase
    {
        internal GetTagByTagIdQuery(GetTagByTagIdParameters parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = TagsDirector.Instance.GetTagById((Parameters as GetTagByTagIdParameters).TagId);
        }
    }
}
