/*
 * Adds a permission record. CanDoAction rejects the request when an existing permission for the
 * same role and directory element has no tags. ExecuteCommand then sets up the user and/or group,
 * stores the permission under a fresh id, and attaches each requested tag through a nested action.
 * The new id becomes the action's return value, and Succeeded selects the audit log type. _dbUser
 * and _adGroup are filled here and later read by the base class's UserPermissionName.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Add a permission to DB.
    ///
    /// Covers all basic operation of permission creation.
    /// </summary>
    internal class AddPermissionCommand : PermissionsCommandBase
    {
        internal AddPermissionCommand(VdcCommon.VdcAction.PermissionsOperationsParametes parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool retVal = true;

            // get the permission in the system

            // get the list of permissions
            System.Collections.Generic.List<permissions> prms = DbFacade.Instance.GetPermissionsByRoleIdAndAdElementId(
                PermissionsOperationsParametesValue.Permission.role_id, PermissionsOperationsParametesValue.Permission.ad_element_id);

            System.Collections.Generic.List<tags> tgs;
            // check if permission exists in the system
            if (prms.Count > 0)
            {
                // An empty tag list marks a permission as system-level. The message is added once
                // per untagged match, so two untagged matches produce two identical messages.
                foreach (permissions p in prms)
                {
                    // check if permission is system level one
                    tgs = DbFacade.Instance.GetTagsByPermissionId(p.id);

                    if (tgs.Count <= 0)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_PERMISSION_ALREADY_EXISTED_AS_SYSTEM.ToString());
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        protected override void ExecuteCommand()
        {
            // A user is set up only when one was passed and none is cached yet. If initUser
            // returns null, the command stops before any permission row is written.
            if (PermissionsOperationsParametesValue.VdcUser != null && _dbUser == null)
            {
                // The flag passed here is true only when this command runs as AddSelfPermission.
                _dbUser = UserCommandBase.initUser(PermissionsOperationsParametesValue.VdcUser,
                    ActionType == VdcCommon.VdcAction.VdcActionType.AddSelfPermission,
                    Parameters.SessionId);

                if (_dbUser == null)
                    return;
            }

            if (PermissionsOperationsParametesValue.AdGroup != null)
            {
                _adGroup = PermissionsOperationsParametesValue.AdGroup;
                DbFacade.Instance.addAdGroup(PermissionsOperationsParametesValue.AdGroup);
                AdGroupsHandlingCommandBase.initAdGroup(PermissionsOperationsParametesValue.AdGroup, Parameters);
            }
            // The id is assigned here, replacing any id on the incoming permission, so the tag
            // attachments below point at the row just stored.
            PermissionsOperationsParametesValue.Permission.id = System.Guid.NewGuid();
            DbFacade.Instance.AddPermission(PermissionsOperationsParametesValue.Permission);
            ReturnValue.ActionReturnValue = PermissionsOperationsParametesValue.Permission.id;

            if (PermissionsOperationsParametesValue.Tags != null)
                foreach (int tagId in PermissionsOperationsParametesValue.Tags)
                {
                    VdcCommon.VdcAction.AttachEntityToTagParameters p = new VdcCommon.VdcAction.AttachEntityToTagParameters(
                        tagId,
                        new System.Collections.Generic.List<System.Guid>() { PermissionsOperationsParametesValue.Permission.id });

                    // Each nested attach reuses the caller's session, writes no audit entry of its
                    // own, and its result is not checked.
                    p.ShouldBeLogged = false;
                    p.SessionId = Parameters.SessionId;

                    Backend.Instance.RunAction(VdcCommon.VdcAction.VdcActionType.AttachTagToPermissions, p);
                }

            Succeeded = true;
        }

        #region AuditLog

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_PERMISSION_ADDED : AuditLogType.USER_FAILED_TO_ADD_PERMISSION;
            }
        }
        #endregion

    }
}
