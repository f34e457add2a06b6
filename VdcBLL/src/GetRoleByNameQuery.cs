/*
 * Returns the role with the name in the parameters, as DbFacade.GetRoleByName gives it; the direct
 * cast throws if the parameters are of another type.
 */
using VdcCommon.VdcQueries;
using VdcUtils;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{        
    /// <summary>
    /// UI methods interface
    /// </summary>
    internal class GetRoleByNameQuery : QueriesCommandBase
    {
        internal GetRoleByNameQuery(MultilevelAdministrationByRoleNameParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetRoleByName(((MultilevelAdministrationByRoleNameParameters)Parameters).RoleName);
        }
    }
}
