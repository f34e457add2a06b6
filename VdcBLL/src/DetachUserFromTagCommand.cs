/*
 * Detaches a tag from each user in UserList that currently has it and logs the names of the
 * removed users. Succeeded and noActionDone change only when at least one mapping was removed.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for detaching a tag from a user
    /// </summary>
    internal class DetachUserFromTagCommand : UserTagMapBase
    {
        internal DetachUserFromTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            DbUser dbUser;         
            if (TagId != null)
            {
                foreach (Guid userId in UserList)
                {
                    dbUser = DbFacade.Instance.GetUserByUserId(userId); 
                    // Users that are not mapped to the tag are skipped with no log entry.
                    if (DbFacade.Instance.GetTagUserByTagIdAndByuserId((int)TagId, userId) != null)
                    {
                        if (dbUser != null)
                        {
                            AppendCustomValue("DetachUsersNames",dbUser.username,", ");
                        }
                        DbFacade.Instance.DetachUserFromTag((int)TagId, userId);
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
                // Example: two users with neither one mapped gives UNASSIGNED. If one of them is
                // mapped, that mapping is removed and the result is TAG_DETACHED_USERS.
                return (noActionDone)? AuditLogType.UNASSIGNED :
                                       (Succeeded)? AuditLogType.TAG_DETACHED_USERS : AuditLogType.TAG_DETACH_FAILED_USERS;
            }
        }
       
    }
}
