/*
 * Returns true when any permission of the given directory element uses one of two fixed role ids,
 * and false otherwise, including when it has no permissions.
 */
using System;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class IsUserPowerUserOrAboveQuery : QueriesCommandBase
    {
        internal IsUserPowerUserOrAboveQuery(MultilevelAdministrationByAdElementIdParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteQueryCommand()
        {
            Guid superUserId = new Guid("00000000-0000-0000-0000-000000000001");
            Guid powerUserId = new Guid("00000000-0000-0000-0001-000000000002");
            var result = DbFacade.Instance.GetPermissionsByAdElementId(((MultilevelAdministrationByAdElementIdParameters)Parameters).AdElementId);
            // FirstOrDefault compared with null works as an existence test; one matching
            // permission among many gives true.
            QueryReturnValue.ReturnValue = result.FirstOrDefault(
                p=>p.role_id==superUserId || p.role_id==powerUserId) != null;
        }
    }
}
