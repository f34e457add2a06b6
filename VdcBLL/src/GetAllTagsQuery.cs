/*
 * Returns the full tag list from the shared TagsDirector instance as the query result, with no
 * filtering and without reading the parameters.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetAllTagsQuery : QueriesCommandBase
    {
        internal GetAllTagsQuery(VdcQueryParametersBase parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = TagsDirector.Instance.GetAllTags();
        }
    }
}
