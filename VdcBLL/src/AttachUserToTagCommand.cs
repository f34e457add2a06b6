/*
 * Attaches a tag to each user id in UserList, inserting a tag–user map row only for pairs not yet
 * mapped. It builds comma-separated lists of the user names attached now and those already
 * attached, for the audit log.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for attaching a tag to a User 
    /// </summary>
    internal class AttachUserToTagCommand : UserTagMapBase
    {
        internal AttachUserToTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            tags_user_map newTagUser;
            DbUser dbUser;
            if (TagId != null)
            {
                foreach (Guid userId in UserList)
                {
                    // The user is looked up before the check so its name can be logged in either
                    // branch. An unknown user id still gets a map row, just with no name appended.
                    dbUser = DbFacade.Instance.GetUserByUserId(userId);
                    if (DbFacade.Instance.GetTagUserByTagIdAndByuserId((int)TagId, userId) == null)
                    {
                        newTagUser = new tags_user_map((int)TagId, userId);
                        DbFacade.Instance.AttachUserToTag(newTagUser);
                        noActionDone = false;
                        if (dbUser != null)
                        {
                            AppendCustomValue("AttachUsersNames", dbUser.username, ", ");
                        }
                    }
                    else if (dbUser != null)
                    {
                        AppendCustomValue("AttachUsersNamesExists", dbUser.username, ", ");
                    }
                }
                Succeeded = true;

            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // noActionDone is tested first, so a run where every user was already attached is
                // logged as such rather than as a success.
                if (noActionDone) return AuditLogType.TAG_ALREADY_ATTACHED_USERS;
                return Succeeded ? AuditLogType.TAG_ATTACHED_USERS : AuditLogType.TAG_ATTACH_FAILED_USERS;
            }
        }
       
    }
}
