/*
 * Returns the role with the id in the parameters, as DbFacade.GetRole gives it; the direct cast
 * throws if the parameters are of another type.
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
    internal class GetRoleByIdQuery : QueriesCommandBase
    {
        internal GetRoleByIdQuery(MultilevelAdministrationByRoleIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetRole(((MultilevelAdministrationByRoleIdParameters)Parameters).RoleId);
        }
    }
}
