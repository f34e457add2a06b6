/*
 * Looks up one tag through TagsDirector by the TagName in its GetTagByTagNameParameters and
 * returns the lookup's result, whatever it is, as the query result.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetTagByTagNameQuery : QueriesCommandBase
    {
        internal GetTagByTagNameQuery(GetTagByTagNameParameters parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = TagsDirector.Instance.GetTagByName((Parameters as GetTagByTagNameParameters).TagName);
        }
    }
}
