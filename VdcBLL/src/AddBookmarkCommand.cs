/*
 * Adds a new bookmark only when its name is not already used. CanDoAction looks the name up
 * through DbFacade and refuses a match, and ExecuteCommand stores the bookmark from the parameters
 * and sets Succeeded, which chooses the audit log type.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class AddBookmarkCommand : BookmarkOperationCommand
    {
        internal AddBookmarkCommand(BookmarksOperationParameters parameters)
            : base(parameters) { }

        protected override bool CanDoAction()
        {
            // Bookmark here is the object carried in the parameters, so this checks the requested
            // name; an existing bookmark with that name blocks the add, whatever its id.
            if (DbFacade.Instance.GetBookmarkByName(Bookmark.bookmark_name) != null)
            {
                AddErrorMessages(VdcBllMessages.VAR__ACTION__ADD, VdcBllMessages.BOOKMARK_WITH_NAME_EXISTS);
                return false;
            }
            return true;
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.AddBookmark(Bookmark);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ADD_BOOKMARK_SUCCESS : AuditLogType.USER_ADD_BOOKMARK_FAILED;
            }
        }
    }
}
