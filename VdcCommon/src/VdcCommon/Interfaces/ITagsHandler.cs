/*
 * Tag lookups by name, by id with children, or by regular expression; without OperationContract,
 * none is a service operation.
 */
using System.ServiceModel;
using VdcCommon;
using VdcDAL;

namespace VdcCommon.Interfaces
{
    [ServiceContract]
    public interface ITagsHandler
    {
        VdcDAL.tags GetTagByTagName(string tagName);
        string GetTagIdAndChildrenIds(int tagId);
        string GetTagIdsAndChildrenIdsByRegExp(string tagNameRegExp);
    }
}
