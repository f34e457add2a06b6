/*
 * Removes a bookmark by id. Bookmark is loaded from the id in the parameters; CanDoAction fails
 * with the not-found messages when no bookmark has that id, and ExecuteCommand deletes it and sets
 * Succeeded for the audit log type.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class RemoveBookmarkCommand : BookmarkCommandBase
    {
        internal RemoveBookmarkCommand(BookmarksParametersBase parameters)
            : base(parameters) { }

        protected override bool CanDoAction()
        {
            if (Bookmark == null)
            {
                AddInvalidIdErrorMessages(VdcBllMessages.VAR__ACTION__UPDATE);
                return false;
            }
            return true;
        }

        protected override void ExecuteCommand()
        {
            // The id comes from the loaded bookmark, so CanDoAction must have found a non-null one
            // or this line throws.
            DbFacade.Instance.RemoveBookmark(Bookmark.bookmark_id);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_REMOVE_BOOKMARK_SUCCESS : AuditLogType.USER_REMOVE_BOOKMARK_FAILED;
            }
        }
    }
}
