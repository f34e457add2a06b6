/*
 * Base for commands that carry a full role object in their parameters. It redirects Role to that
 * object instead of loading it by id, so callers read and save the caller-supplied role.
 */
namespace VdcBLL
{
    /// <summary>
    /// Base class for all role basic operation.
    ///
    /// Known inheritors:
    /// AddRoleCommand, UpdateRoleCommand.
    /// </summary>
    internal abstract class RolesOperationCommandBase : RolesCommandBase
    {
        internal RolesOperationCommandBase(VdcCommon.VdcAction.RolesOperationsParameters parameters)
            : base(parameters)
        {
        }

        protected VdcCommon.VdcAction.RolesOperationsParameters RolesOperationsParametersValue
        {
            get { return Parameters as VdcCommon.VdcAction.RolesOperationsParameters; }
        }

        /// <summary>
        /// Nothing is cached, so changes made to the parameter's role object, such as a new id, are
        /// visible through every later read.
        /// </summary>
        protected override VdcDAL.roles Role
        {
            get
            {
                return RolesOperationsParametersValue.Role;
            }
        }
    }
}
