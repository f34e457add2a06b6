/*
 * Returns the role actions for the role id in the parameters, straight from
 * DbFacade.Getrole_actionsByByrole_id.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetRoleActionsByRoleIdQuery : QueriesCommandBase
    {
        internal GetRoleActionsByRoleIdQuery(MultilevelAdministrationByRoleIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.Getrole_actionsByByrole_id(((MultilevelAdministrationByRoleIdParameters)Parameters).RoleId);
        }
    }
}
