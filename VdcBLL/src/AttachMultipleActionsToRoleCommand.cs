using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Attach multiple actions to role.
    ///
    /// Covers all basic operation of roles actions creation.
    /// </summary>
    [InternalCommand]
    internal class AttachMultipleActionsToRoleCommand : RolesCommandBase
    {
        internal AttachMultipleActionsToRoleCommand(RoleWithMultipleActionsParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            //Attach the selected actions groups to the role
            foreach (VdcActionType action in (Parameters as RoleWithMultipleActionsParameters).Actions)
            {
                Backend.Instance.RunAction(VdcActionType.AttachActionToRole, new RolesActionMapParameters(new roles_actions(action, Role.id)));
            }
            
            Succeeded = true;            
        }
    }
}
