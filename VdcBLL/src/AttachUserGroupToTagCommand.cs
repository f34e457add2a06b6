/*
 * Attaches a tag to each AD group id in GroupList, adding a map row only where the pair is not yet
 * mapped. Names of newly attached groups and of already attached groups are collected in two
 * separate comma-separated custom log values. The audit type is then chosen from noActionDone and
 * Succeeded.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for attaching a tag to an Active Directory grop
    /// </summary>
    internal class AttachUserGroupToTagCommand : UserGroupTagMapBase
    {

        internal AttachUserGroupToTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            ad_groups group;
            tags_user_group_map newTagGroup;
            // With no TagId the loop never runs and both flags keep their defaults, so
            // noActionDone is still true and the audit getter reports
            // TAG_ALREADY_ATTACHED_USER_GROUP.
            if (TagId != null)
            {
                foreach (Guid groupId in GroupList)
                {
                    // The group is loaded before the mapping check so its name can be logged in
                    // either branch. An unknown group id still gets a map row, only without a
                    // logged name.
                    group = DbFacade.Instance.getAdGroup(groupId);
                    if (DbFacade.Instance.GetTagUserGroupByGroupIdAndByTagId((int)TagId, groupId) == null)
                    {
                        newTagGroup = new tags_user_group_map(groupId, (int)TagId);
                        DbFacade.Instance.AttachUserGroupToTag(newTagGroup);
                        noActionDone = false;

                        if (group != null)
                        {
                            AppendCustomValue("AttachGroupsNames", group.name, ", ");
                        }
                    }
                    else if (group != null)
                    {
                        AppendCustomValue("AttachGroupsNamesExists", group.name, ", ");
                    }
                }
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Example: three groups that are all already mapped leave noActionDone true, which
                // gives TAG_ALREADY_ATTACHED_USER_GROUP even though Succeeded is true.
                return (!noActionDone) ? 
                            ((Succeeded)? AuditLogType.TAG_ATTACHED_USER_GROUP: AuditLogType.TAG_ATTACH_FAILED_USER_GROUP) 
                             : AuditLogType.TAG_ALREADY_ATTACHED_USER_GROUP;
            }
        }
       
    }
}
