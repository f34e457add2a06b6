/*
 * Returns the permissions granted through the role id in the parameters, straight from
 * DbFacade.GetPermissionsByRoleId without filtering.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetPermissionByRoleIdQuery : QueriesCommandBase
    {
        internal GetPermissionByRoleIdQuery(MultilevelAdministrationByRoleIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetPermissionsByRoleId(((MultilevelAdministrationByRoleIdParameters)Parameters).RoleId);
        }
    }
}
