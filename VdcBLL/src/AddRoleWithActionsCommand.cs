/*
 * Creates a role, then attaches each requested action to it through nested AttachActionToRole
 * runs, collecting the action names as an audit custom value. Validation first requires at least
 * one action and then applies AddRoleCommand's duplicate-name check.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Add a role and its actions groups to DB.
    ///
    /// Covers all basic operation of role and actions groups creation.
    /// </summary>
    [NonTransactiveCommand]
    internal class AddRoleWithActionsCommand : AddRoleCommand
    {
        internal AddRoleWithActionsCommand(VdcCommon.VdcAction.RoleWithMultipleActionsParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            // An empty action list fails here, before the duplicate-name check in AddRoleCommand
            // runs.
            if ((Parameters as RoleWithMultipleActionsParameters).Actions.Count <= 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_NO_ACTION_GROUP_SELECTED.ToString());
                return false;
            }
            return base.CanDoAction();
        }

        protected override void ExecuteCommand()
        {
            base.ExecuteCommand();
            // The base sets Succeeded to true after inserting the role. Resetting it means an
            // exception in the loop leaves the command marked as failed even though the role row
            // already exists.
            Succeeded = false;
            //Attach the selected actions groups to the role
            foreach (VdcActionType action in (Parameters as RoleWithMultipleActionsParameters).Actions)
            {
                // Role.id is the id the base just generated. The nested results are not checked.
                Backend.Instance.RunAction(VdcActionType.AttachActionToRole, new RolesActionMapParameters(new roles_actions(action, Role.id)) { ShouldBeLogged = false });
                // Example: actions A then B give the value "A, B".
                AppendCustomValue("Actions", action.ToString(), separator: ", ");

            }

            Succeeded = true;
        }
        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_ADDED_WITH_ACTION_GROUP : AuditLogType.USER_FAILED_TO_ADD_ROLE_WITH_ACTION_GROUPS;
            }
        }
        #endregion
    }


}
