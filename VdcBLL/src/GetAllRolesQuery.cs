/*
 * Four read-only query commands, each passing its parameters to QueriesCommandBase and, when
 * executed, storing one DbFacade lookup in QueryReturnValue.ReturnValue.
 */
#region Imports

using VdcCommon;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

#endregion

namespace VdcBLL
{
    /// <summary>
    /// Returns every role; the parameters are passed to the base but not read here.
    /// </summary>
    internal class GetAllRolesQuery : QueriesCommandBase
    {
        internal GetAllRolesQuery(MultilevelAdministrationsQueriesParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllRoles();
        }
    }

    /// <summary>
    /// Looks up roles by the AdElementId of its parameters; the cast matches the parameter type the
    /// constructor accepts.
    /// </summary>
    internal class GetRolesByAdElementIdQuery : QueriesCommandBase
    {
        internal GetRolesByAdElementIdQuery(MultilevelAdministrationByAdElementIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue =
                DbFacade.Instance.GetRolesByAdElementId(
                    ((MultilevelAdministrationByAdElementIdParameters) Parameters).AdElementId);
        }
    }

    /// <summary>
    /// Like GetRolesByAdElementIdQuery, but calls the DbFacade lookup that also filters on a null
    /// tag.
    /// </summary>
    internal class GetRolesByAdElementIdAndNullTagQuery : QueriesCommandBase
    {
        internal GetRolesByAdElementIdAndNullTagQuery(MultilevelAdministrationByAdElementIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue =
                DbFacade.Instance.GetRolesByAdElementIdAndNullTag(
                    ((MultilevelAdministrationByAdElementIdParameters) Parameters).AdElementId);
        }
    }

    /// <summary>
    /// Fetches a single permission by the PermissionId of its parameters.
    /// </summary>
    internal class GetPermissionByIdQuery : QueriesCommandBase
    {
        internal GetPermissionByIdQuery(MultilevelAdministrationByPermissionIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue =
                DbFacade.Instance.GetPermissionById(
                    ((MultilevelAdministrationByPermissionIdParameters)Parameters).PermissionId);
        }
    }
}
