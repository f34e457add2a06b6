/*
 * Adds one action-to-role mapping row. CanDoAction checks, in this order, that the action id is a
 * defined enum member, that the role is not read-only, and that the mapping is not already stored.
 * ExecuteCommand inserts the mapping only after those checks pass.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Attach an action to role.
    ///
    /// Covers all basic operation of roles actions creation.
    /// </summary>
    internal class AttachActionToRoleCommand : RoleActionCommandBase
    {
        internal AttachActionToRoleCommand(VdcCommon.VdcAction.RolesActionMapParameters parameters)
            : base(parameters)
        {
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_ACTION_ADDED : AuditLogType.USER_FAILED_TO_ADD_ROLE_ACTION;
            }
        }
        #endregion

        protected override bool CanDoAction()
        {
            bool retVal = true;
            // An integer cast to the enum that names no member fails here, before any database
            // lookup.
            if (IsActionExists(RolesActionMapParametersValue.RoleActionMap.action_id))
            {
                // CheckIfRoleIsReadOnly adds its own read-only message, so a read-only role ends
                // with three messages.
                if (CheckIfRoleIsReadOnly(ReturnValue.CanDoActionMessages))
                {
                    retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_EDIT_READONLY_ROLE.ToString());
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_ATTACH_ACTION_TO_READONLY_ROLE.ToString());
                }
                else if (DbFacade.Instance.GetRolesActionsByRoleIdAndActionId(RolesActionMapParametersValue.RoleActionMap.action_id,
                    RolesActionMapParametersValue.RoleActionMap.role_id) != null)
                {
                    // The lookup receives the action id first and the role id second. A non-null
                    // result means the pair is already mapped.
                    retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_ADD_EXISTING_ACTION_TO_ROLE.ToString());
                }
            }
            else
            {
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_ADD_UNKNOWN_ACTION_TO_ROLE.ToString());
            }
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            // The mapping object from the parameters is stored as given.
            DbFacade.Instance.AddRoleAction(RolesActionMapParametersValue.RoleActionMap);
            Succeeded = true;
        }
    }
}
