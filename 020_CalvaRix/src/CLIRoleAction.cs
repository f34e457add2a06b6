using System;
namespace CalvaRix
{
    using VdcDAL;
    using VdcCommon.VdcAction;
    /// <summary>
    /// The two constructors fill different members: the first sets only the private fields, leaving
    /// the public properties at defaults.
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
