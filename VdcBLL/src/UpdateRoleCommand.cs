/*
 * Saves changes to an existing role. CanDoAction requires that the role exists, that it is not
 * read-only, and that any new name is not already taken, checked in that order. ExecuteCommand
 * writes the role object from the parameters.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Update a role in DB.
    ///
    /// Covers all basic operation of role update.
    /// </summary>
    internal class UpdateRoleCommand : RolesOperationCommandBase
    {
        internal UpdateRoleCommand(VdcCommon.VdcAction.RolesOperationsParameters parameters)
            : base(parameters)
        {
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_UPDATED : AuditLogType.USER_FAILED_TO_UPDATE_ROLE;                
            }
        }
        #endregion

        protected override bool CanDoAction()
        {
            bool retVal = true;
            // The stored copy is loaded by the id of the incoming role, so it can be compared with
            // the new values.
            roles role = DbFacade.Instance.GetRole(Role.id);

            if (role == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_FIND_ROLE.ToString());
                retVal = false;
            }
            else if (CheckIfRoleIsReadOnly(ReturnValue.CanDoActionMessages))
            {
                retVal = false;          
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_UPDATE_ROLE.ToString());          
            }
            else if (Role.name != role.name && DbFacade.Instance.GetRoleByName(Role.name) != null)
            {                
                // This branch runs only when the name changes, so saving a role under its current
                // name passes.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_DUPLICATE_ROLE_NAME.ToString());                
                retVal = false;
            }

            // Any failure appends two more messages. Example: a missing role reports three
            // messages, and a read-only role reports five, counting the one CheckIfRoleIsReadOnly
            // adds.
            if (!retVal)
            {                
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_EDIT_READONLY_ROLE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_CANT_UPDATE_ROLE.ToString());
            }

            return retVal;
        }

        protected override void ExecuteCommand()
        {
            // The role object from the parameters is written as given, including all its fields.
            DbFacade.Instance.UpdateRole(Role); 
            
            Succeeded = true;
        }
    }
}
