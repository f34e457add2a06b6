/*
 * Creates a role. CanDoAction fails when a role with the same name is already stored.
 * ExecuteCommand gives the role from the parameters a new id, saves it, and returns that id.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Add a role to DB.
    ///
    /// Covers all basic operation of role creation.
    /// </summary>
    internal class AddRoleCommand : RolesOperationCommandBase
    {
        internal AddRoleCommand(VdcCommon.VdcAction.RolesOperationsParameters parameters) : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool retVal = true;

            if (DbFacade.Instance.GetRoleByName(Role.name) != null)
            {                
                // Both messages are added for the single duplicate-name condition.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_DUPLICATE_ROLE_NAME_WITH_NAME.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_DUPLICATE_ROLE_NAME.ToString());
                retVal = false;
            }

            return retVal;
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ROLE_ADDED : AuditLogType.USER_FAILED_TO_ADD_ROLE;
            }
        }
        #endregion

        protected override void ExecuteCommand()
        {
            // The generated id is written into the parameter's role object, so subclasses that run
            // after this see it through Role.
            Role.id = System.Guid.NewGuid();
            DbFacade.Instance.AddRole(Role);
            ReturnValue.ActionReturnValue = Role.id;            
            Succeeded = true;            
        }
    }
}
