/*
 * Removes one action-to-role mapping row. CanDoAction refuses a read-only role, then refuses when
 * the action is not mapped to the role. ExecuteCommand deletes the row by action id and role id.
 * Unlike attaching, no check is made that the action id is a defined enum member.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Dettach an action from role.
    ///
    /// Covers all basic operation of roles actions removal.
    /// </summary>
    internal class DetachActionFromRoleCommand : RoleActionCommandBase
    {
        internal DetachActionFromRoleCommand(VdcCommon.VdcAction.RolesActionMapParameters parameters)
            : base(parameters)
        {
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_ACTION_REMOVED : AuditLogType.USER_FAILED_TO_REMOVE_ROLE_ACTION;
            }
        }
        #endregion

        protected override bool CanDoAction()
        {
            bool retVal = true;
            // CheckIfRoleIsReadOnly adds its own message, so this branch yields three messages in
            // total.
            if (CheckIfRoleIsReadOnly(ReturnValue.CanDoActionMessages))
            {                
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_EDIT_READONLY_ROLE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_DETACH_ACTION_FROM_READONLY_ROLE.ToString());                
            }
            else if (DbFacade.Instance.GetRolesActionsByRoleIdAndActionId(RolesActionMapParametersValue.RoleActionMap.action_id,
                    RolesActionMapParametersValue.RoleActionMap.role_id) == null)
            {
                // A null lookup means there is nothing to detach.
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_DETACH_ACTION_NOT_ATTACHED_TO_ROLE.ToString());
            }
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            // The arguments go in the same order as the lookup in CanDoAction: action id, then
            // role id.
            DbFacade.Instance.RemoveRoleAction(RolesActionMapParametersValue.RoleActionMap.action_id,
                RolesActionMapParametersValue.RoleActionMap.role_id);            
            
            Succeeded = true;            
        }
    }
}
