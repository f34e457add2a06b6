using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Detach multiple actions from role.
    ///
    /// Covers all basic operation of roles actions removal.
    /// </summary>
    [InternalCommand]
    internal class DetachMultipleActionsFromRoleCommand : RolesCommandBase
    {

        internal DetachMultipleActionsFromRoleCommand(RoleWithMultipleActionsParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteCommand()
        {
            //Detach the selected actions groups from the role
            foreach (VdcActionType action in (Parameters as RoleWithMultipleActionsParameters).Actions)
            {
                Backend.Instance.RunAction(VdcActionType.DetachActionFromRole, new RolesActionMapParameters(new roles_actions(action, Role.id)));
            }

            Succeeded = true;
        }
    }
}
