/*
 * A base class for tag cmdlets that gives two lookups, by name or by numeric id, each returning
 * the tag as a CLITag.
 */
using System.Management.Automation;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    public abstract class PSTagCmdlet : PSCmdlet
    {
        /// <summary>
        /// Returns null when the query result or its ReturnValue is null, so callers test for null
        /// instead of catching an error.
        /// </summary>
        public CLITag GetTagByName(string tagName)
        {
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetTagByTagName,
                                                          new GetTagByTagNameParameters(tagName));
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
                return new CLITag((tags)queryRetVal.ReturnValue);
            else
                return null;
        }

        /// <summary>
        /// Follows the same null rule as GetTagByName, using the GetTagByTagId query.
        /// </summary>
        public CLITag GetTagById(int id)
        {
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetTagByTagId,
                                                          new GetTagByTagIdParameters(id));
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
                return new CLITag((tags)queryRetVal.ReturnValue);
            else
                return null;
        }
    }
}
