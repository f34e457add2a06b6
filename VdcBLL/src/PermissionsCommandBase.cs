/*
 * Shared base for the permission commands. It gives typed access to the parameters and supplies
 * the RoleName and UserPermissionName audit fields. The name field is resolved from the cached
 * _dbUser or _adGroup, or loaded by the permission's element id. UpdateTagsFromDb reloads a
 * permission's tags from the database.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using System.Linq;

namespace VdcBLL
{
    /// <summary>
    /// Base class for all permissions' complex commands.
    ///
    /// Known inheritors:
    /// AddPermissionCommand, RemovePermissionCommand
    /// </summary>
    [CustomLogField("RoleName")]
    [CustomLogField("UserPermissionName")]
    internal abstract class PermissionsCommandBase : CommandBase
    {
        /// <summary>
        /// Both fields are set by subclasses during execution or loaded lazily by
        /// UserPermissionName. Once loaded, they stay cached for the command's lifetime.
        /// </summary>
        protected DbUser _dbUser;
        protected ad_groups _adGroup;

        internal PermissionsCommandBase(VdcCommon.VdcAction.PermissionsOperationsParametes parameters)
            : base(parameters)
        {
        }

        protected VdcCommon.VdcAction.PermissionsOperationsParametes PermissionsOperationsParametesValue
        {
            get { return Parameters as VdcCommon.VdcAction.PermissionsOperationsParametes; }
        }

        #region Audiot Log Fields

        public string RoleName
        {
            get
            {
                // Returns null when no role is stored under the permission's role id.
                roles role = DbFacade.Instance.GetRole(PermissionsOperationsParametesValue.Permission.role_id);
                return role != null ? role.name : null;
            }
        }

        public string UserPermissionName
        {
            get
            {
                // Fallback order: cached user name, then cached group name, then a user loaded by
                // element id, then a group loaded by element id. A cached user with an empty name
                // and no group yields an empty string, because both lookups below are skipped.
                string permissionName = _dbUser == null ? string.Empty : _dbUser.name;

                if (permissionName == string.Empty)
                {
                    permissionName = _adGroup == null ? string.Empty : _adGroup.name;
                }

                if (permissionName == string.Empty)
                {
                    if (_dbUser == null)
                    {
                        // The loaded user is cached in _dbUser. The group lookup runs only when no
                        // user was found and no group is cached.
                        _dbUser = DbFacade.Instance.GetUserByUserId(PermissionsOperationsParametesValue.Permission.ad_element_id);
                        permissionName = _dbUser == null ? string.Empty : _dbUser.name;
                    }
                    if (_dbUser == null && _adGroup == null)
                    {
                        _adGroup = DbFacade.Instance.getAdGroup(PermissionsOperationsParametesValue.Permission.ad_element_id);
                        permissionName = _adGroup == null ? string.Empty : _adGroup.name;
                    }
                }

                return permissionName;
            }
        }

        #endregion
        
        /// <summary>
        /// Updates the given permission with the permission tags from the DB (instead of Memory).
        ///
        /// The DB was updated in the inner command and the permission is used in the outer command AFTER it was updated.
        /// </summary>
        internal static void UpdateTagsFromDb(permissions permission)
        {
            // Replaces the in-memory tag list with the tags currently stored for this permission
            // id.
            permission.Tags = DbFacade.Instance.GetTagsByPermissionId(permission.id);
        }
    }
}
