/*
 * Deletes a directory group from the system. CanDoAction refuses while any of the group's tags is
 * mapped to a VM pool. ExecuteCommand then removes the group's general tag, removes each of its
 * permissions through the RemovePermission action, and deletes the group row last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class RemoveAdGroupCommand : AdGroupsHandlingCommandBase
    {
        internal RemoveAdGroupCommand(AdElementParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Execute the command.  
        /// </summary>
        protected override void ExecuteCommand()
        {

            RemoveDefaultAdGroupTag(AdGroup.id);

            // Get Group`s permissions
            List<permissions> GroupPermissions = DbFacade.Instance.GetPermissionsByAdElementId(AdGroup.id);

            // Removing Groups permission

            foreach (permissions permission in GroupPermissions)
            {
                // Each permission goes through the action rather than a direct delete, carrying
                // this command's session.
                PermissionsOperationsParametes param = new PermissionsOperationsParametes(permission);
                param.SessionId = Parameters.SessionId;
                Backend.Instance.RunAction(VdcActionType.RemovePermission, param);
            }
            // Deleted only after its tag and permissions are gone.
            DbFacade.Instance.removeAdGroup(AdGroup.id);

            Succeeded = true;
        }

        internal static void RemoveDefaultAdGroupTag(Guid adGroupId)
        {
            System.Collections.Generic.List<tags> lstTags = DbFacade.Instance.GetTagsByAdElementId(adGroupId.ToString());
            // Only the first general tag found is removed; a group without one is left as it is.
            tags theTag = lstTags.FirstOrDefault(t => t.type == TagsType.GeneralTag);
            if (theTag != null)
            {
                DbFacade.Instance.RemoveTag(theTag.tag_id);
            }
        }

        public static bool CanRemoveAdGroup(Guid groupId, List<string> reasons)
        {
            bool returnValue = true;
            // Maps are looked up by the group id; one or more makes the group unremovable.
            System.Collections.Generic.List<VdcDAL.tags_vm_pool_map> TagsVmPoolMap = VdcDAL.DbBroker.DbFacade.Instance.GetTagsVmPoolMapByAdElementId(groupId);
            if (TagsVmPoolMap.Count > 0)
            {
                returnValue = false;
                // The reason is appended to the caller's list, so messages from several checks can
                // collect in one place; with no map, the method returns true and adds nothing.
                reasons.Add(VdcBllMessages.VM_POOL_ASSIGNED_TO_USER.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Setting the Audit Log Type value
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                    return AuditLogType.USER_REMOVE_AD_GROUP_FROM_SYSTEM_FAILED;

                return AuditLogType.USER_REMOVE_AD_GROUP_FROM_SYSTEM;
            }
        }

        protected override bool CanDoAction()
        {
            return CanRemoveAdGroup(AdElementParameters.AdElementId, ReturnValue.CanDoActionMessages);
        }

    }
}
