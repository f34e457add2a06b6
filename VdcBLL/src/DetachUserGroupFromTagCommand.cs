/*
 * Detaches a tag from each AD group in GroupList that currently carries it and collects the
 * detached groups' names for the audit log. Groups without the mapping are skipped.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for deataching a ag from an Active Directory group
    /// </summary>
    internal class DetachUserGroupFromTagCommand : UserGroupTagMapBase
    {
        internal DetachUserGroupFromTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            ad_groups adgroup;
            if (TagId != null)
            {
                foreach (Guid adGroupId in GroupList)
                {
                    // The group is fetched before the mapping check. A group id with no group row
                    // can therefore still be detached, only without a logged name.
                    adgroup = DbFacade.Instance.getAdGroup(adGroupId);
                    if (DbFacade.Instance.GetTagUserGroupByGroupIdAndByTagId((int)TagId, adGroupId) != null)
                    {
                        if (adgroup != null)
                        {
                            AppendCustomValue("DetachGroupsNames", adgroup.name, ", ");
                        }
                        DbFacade.Instance.DetachUserGroupFromTag((int)TagId, adGroupId);
                        noActionDone = false;
                        Succeeded = true;
                    }
                }
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // noActionDone and Succeeded change together in the loop. A run that removed at
                // least one mapping logs TAG_DETACHED_USER_GROUP, and a run that removed none logs
                // UNASSIGNED.
                return (noActionDone) ? AuditLogType.UNASSIGNED : (Succeeded) ? AuditLogType.TAG_DETACHED_USER_GROUP : AuditLogType.TAG_DETACH_FAILED_USER_GROUP;
            }
        }
    }
}
