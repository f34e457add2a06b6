/*
 * Shared base for commands that work on one role-action mapping. It gives typed access to the
 * mapping parameters, exposes the action name as an audit field, and checks that an action value
 * is a defined enum member.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Base class for all basic operations on role-action(s) mapping.
    ///
    /// Known inheritors:
    /// AttachActionToRoleCommand, DetachActionFromRoleCommand.
    /// </summary>
    [CustomLogField("ActionName")]
    internal abstract class RoleActionCommandBase : RolesCommandBase
    {
        internal RoleActionCommandBase(RolesActionMapParameters parameters)
            : base(parameters)
        {
        }
        public string ActionName
        {
            get
            {
                // An undefined enum value prints as its number rather than throwing. An exception
                // while reading the mapping, such as a missing map, yields Unknown's name instead.
                try
                {
                    VdcActionType action = RolesActionMapParametersValue.RoleActionMap.action_id;
                    return action.ToString();
                }
                catch
                {
                    return VdcActionType.Unknown.ToString();
                }
            }
        }
        protected RolesActionMapParameters RolesActionMapParametersValue
        {
            get { return Parameters as RolesActionMapParameters; }
        }

        protected static bool IsActionExists(VdcActionType actionId)
        {
            // Enum.GetName returns null for a value with no named member. Example: a value one
            // past the last member fails this check.
            return System.Enum.GetName(typeof(VdcActionType), actionId) != null;
        }

    }
}
