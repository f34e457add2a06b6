/*
 * Returns a new list holding every tag from TagsDirector whose IsReadonly flag is false, in the
 * order GetAllTags returns them.
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetAllNotReadonlyTagsQuery : QueriesCommandBase
    {
        internal GetAllNotReadonlyTagsQuery(VdcQueryParametersBase parameters) : base(parameters) { }
        protected override void ExecuteQueryCommand()
        {
            List<tags> notReadonlyTags = new List<tags>();
            List<tags> allTags = TagsDirector.Instance.GetAllTags();
            foreach (tags tag in allTags)
            {
                // IsReadonly is nullable and read with .Value, so a tag without a value throws
                // InvalidOperationException.
                if (!tag.IsReadonly.Value)
                {
                    notReadonlyTags.Add(tag);
                }
            }
            QueryReturnValue.ReturnValue = notReadonlyTags;
        }
    }
}
