/*
 * Shared base for role commands. It loads the role named by RoleId on first use and caches it. It
 * also exposes the role name as an audit field and offers a read-only check that records a
 * message. Subclasses may override Role, as RolesOperationCommandBase does, to use the role object
 * from the parameters instead.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Base class for all roles' complex commands.
    ///
    /// Known inheritors:
    /// RolesOperationCommandBase, RemoveRoleCommand, RoleActionCommandBase,
    /// AttachMultipleActionsToRoleCommand, DetachMultipleActionsFromRoleCommand.
    /// </summary>
    [CustomLogField("RoleName")]
    internal abstract class RolesCommandBase : CommandBase
    {        
        /// <summary>
        /// Cache for Role. It stays null until first read.
        /// </summary>
        roles _role;
        
        internal RolesCommandBase(VdcCommon.VdcAction.RolesParameterBase parameters)
            : base(parameters)
        {
        }

        private VdcCommon.VdcAction.RolesParameterBase RolesParameterBaseValue
        {
            get { return Parameters as VdcCommon.VdcAction.RolesParameterBase; }
        }

        protected virtual roles Role
        {
            get
            {
                // A null lookup result is not cached, so a missing role is queried again on every
                // read.
                if (_role == null)
                {
                    _role = DbFacade.Instance.GetRole(RolesParameterBaseValue.RoleId);
                }
                return _role;
            }
        }

        public string RoleName
        {
            // This goes through Role, so an override in a subclass decides which object's name is
            // logged.
            get { return Role.name; }
        }

        /// <summary>
        /// Query whether the role is marked as read-only
        /// </summary>
        protected bool CheckIfRoleIsReadOnly(System.Collections.Generic.List<string> CanDoActionMessages)
        {
            bool retValue = false;
            // The stored role is reloaded by RoleId on each call rather than taken from Role, so
            // the flag tested is the database copy even when Role comes from the parameters.
            if (DbFacade.Instance.GetRole(RolesParameterBaseValue.RoleId).is_readonly)
            {                
                retValue = true;
                CanDoActionMessages.Add(VdcBllMessages.USER_ROLES_READ_ONLY_ROLE.ToString());
            }
            return retValue;
        }

    }
}
