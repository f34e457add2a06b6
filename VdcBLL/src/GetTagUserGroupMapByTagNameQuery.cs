/*
 * Returns the database's tag-to-user-group map entries for the tag name in the parameters, read
 * through DbFacade with no further filtering.
 */
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTagUserGroupMapByTagNameQuery : QueriesCommandBase
    {
        internal GetTagUserGroupMapByTagNameQuery(GetTagUserGroupMapByTagNameParameters parameters) : base(parameters)
        { 
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTagUserGroupMapByTagName((Parameters as GetTagUserGroupMapByTagNameParameters).TagName);
        }
    }
}
