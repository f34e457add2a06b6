/*
 * Removes a permission. CanDoAction applies only to permissions whose stored role matches the id
 * in superUserId: it refuses when one or fewer untagged permissions of that role remain, and when
 * the permission carries an AdElementTag tag. ExecuteCommand detaches every tag mapping through
 * nested actions and then deletes the permission row.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VdcBLL
{
    /// <summary>
    /// Remove a permission from DB.
    ///
    /// Covers all basic operation of permission removal.
    /// </summary>
    internal class RemovePermissionCommand : PermissionsCommandBase
    {
        internal RemovePermissionCommand(VdcCommon.VdcAction.PermissionsOperationsParametes parameters) : base(parameters)
        {
        }

        private VdcCommon.VdcAction.PermissionsOperationsParametes PermissionsOperationsParameters
        {
            get { return Parameters as VdcCommon.VdcAction.PermissionsOperationsParametes; }
        }

        protected override bool CanDoAction()
        {
            Guid superUserId = new Guid("00000000-0000-0000-0000-000000000001");
            // The role check uses the stored permission loaded by id, not the role id carried in
            // the parameters.
            permissions dbPermission = DbFacade.Instance.GetPermissionById(PermissionsOperationsParametesValue.Permission.id);

            if (dbPermission.role_id == superUserId)
            {
                // the removal of the last admin permission is not allowed
                // check if the admin permission to be removed is the last
                // using a permission with no tags (system level permission)
                List<permissions> prms = DbFacade.Instance.GetPermissionsByRoleIdAndNullTag(superUserId);

                // The count covers every untagged permission with this role, not just this one.
                // With one or none left, any permission of this role, tagged or untagged, is
                // refused.
                if (prms.Count <= 1)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_PERMISSION_CANT_REMOVE_LAST_ADMIN.ToString());
                    return false;
                }

                // is this permission user is admin/tag
                // check if the user user is admin/system                
                if (DbFacade.Instance.GetTagsByPermissionId(PermissionsOperationsParameters.Permission.id).FirstOrDefault(t => t.type == TagsType.AdElementTag) != null)
                {
                    // This check is reached only when more than one untagged permission of this
                    // role exists.
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_PERMISSION_CANT_REMOVE_USER_SYSTEM_ADMIN.ToString());
                    return false;
                }
            }
            return true;     
        }

        protected override void ExecuteCommand()
        {
            // Reading the name before deletion lets UserPermissionName load and cache the user or
            // group while the permission row still exists.
            string permissionName = UserPermissionName;
            
            foreach (tags_permissions_map tagPermissionMapping in DbFacade.Instance.GetTagsAttachedToPermissionByPermissionId(PermissionsOperationsParametesValue.Permission.id))
            {
                // Each mapping is detached through its own action without a separate audit entry,
                // before the permission row is removed.
                Backend.Instance.RunAction(VdcCommon.VdcAction.VdcActionType.DetachTagFromPermissions, new VdcCommon.VdcAction.AttachEntityToTagParameters(tagPermissionMapping.tag_id, new System.Collections.Generic.List<Guid>() { tagPermissionMapping.permission_id }) { ShouldBeLogged = false });
            }

            // Deletion goes by the id from the parameters, the same id used in CanDoAction.
            DbFacade.Instance.RemovePermission(PermissionsOperationsParametesValue.Permission.id);

            Succeeded = true;
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_PERMISSION_REMOVED : AuditLogType.USER_FAILED_TO_REMOVE_PERMISSION;
            }
        }
        #endregion
    }
}
