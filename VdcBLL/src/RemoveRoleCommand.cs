/*
 * Deletes a role. CanDoAction requires that the role exists, that it is not read-only, and that no
 * permission refers to it, checked in that order. ExecuteCommand then removes it by the id of the
 * role loaded through RolesCommandBase.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Remove a role from DB.
    ///
    /// Covers all basic operation of role removal.
    /// </summary>
    internal class RemoveRoleCommand : RolesCommandBase
    {
        internal RemoveRoleCommand(VdcCommon.VdcAction.RolesParameterBase parameters) : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool retVal = true;

            // The role is looked up by the RoleId in the parameters.
            roles role = DbFacade.Instance.GetRole((Parameters as VdcCommon.VdcAction.RolesParameterBase).RoleId);
            if (role == null)
            {
                retVal = false;                
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_FAILED_TO_FIND_ROLE.ToString());                
            }
            else if (CheckIfRoleIsReadOnly(ReturnValue.CanDoActionMessages))
            {
                // CheckIfRoleIsReadOnly already added one message, so three messages are reported
                // here.
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_EDIT_READONLY_ROLE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_REMOVE_READONLY_ROLE.ToString());                
            }
            else if (DbFacade.Instance.GetPermissionsByRoleId((Parameters as VdcCommon.VdcAction.RolesParameterBase).RoleId).Count != 0)
            {
                // Any permission using the role blocks removal, whether it is tagged or
                // system-level.
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_DELETE_ROLE_IN_USE.ToString());
            }

            return retVal;
        }

        #region AuditLog
        /// <summary>
        /// Use after command execution to determine logging level.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_REMOVED : AuditLogType.USER_FAILED_TO_REMOVE_ROLE;
            }
        }
        #endregion

        protected override void ExecuteCommand()
        {            
            // Role is loaded lazily by the same RoleId that CanDoAction checked.
            DbFacade.Instance.RemoveRole(Role.id);
            
            Succeeded = true;            
        }

     }
}
