using System;
namespace CalvaRix
{
    using VdcDAL;
    using VdcCommon.VdcAction;
    /// <summary>
    /// The first constructor sets the private fields together with the public ActionId and RoleId;
    /// the second sets the public properties.
    /// </summary>
    public class CLIRoleAction : CLIObject
    {
        public int ActionId { get; set; }
        public string ActionName { get; set; }

        public string RoleName { get; set; }
        public string RoleId { get; set; }

        private int _actionId;

        private string _roleId;

        public CLIRoleAction(int actionId, Guid roleId)
        {
            _actionId = actionId;
            _roleId = roleId.ToString();
            ActionId = actionId;
            RoleId = _roleId;
        }

        public CLIRoleAction(string roleName, roles_actions roles_actions)
        {
            ActionId = (int)roles_actions.action_id;
            // ActionName is null when action_id matches no VdcActionType member.
            ActionName = System.Enum.GetName(typeof(VdcActionType), roles_actions.action_id);
            RoleName = roleName;
            RoleId = roles_actions.role_id.ToString();
        }
    }
}
