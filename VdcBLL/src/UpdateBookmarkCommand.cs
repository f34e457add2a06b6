/*
 * Updates a bookmark that is submitted whole in the parameters. CanDoAction requires a stored
 * bookmark with the same id and rejects a name already held by another bookmark. ExecuteCommand
 * writes the submitted object and sets Succeeded.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class UpdateBookmarkCommand : BookmarkOperationCommand
    {
        internal UpdateBookmarkCommand(BookmarksOperationParameters parameters)
            : base(parameters) { }

        protected override bool CanDoAction()
        {
            // Bookmark is the submitted object here, so the stored bookmark is looked up by its id
            // to prove it exists. A null submission fails the same way as an unknown id.
            var current = Bookmark == null ? null : DbFacade.Instance.GetBookmarkById(Bookmark.bookmark_id);
            if (current == null)
            {
                AddInvalidIdErrorMessages(VdcBllMessages.VAR__ACTION__UPDATE);
                return false;
            }

            var existing = DbFacade.Instance.GetBookmarkByName(Bookmark.bookmark_name);
            // A name match on the same id is allowed, so keeping the name passes. For example,
            // renaming bookmark 5 to a name held by bookmark 7 fails.
            if (existing != null && existing.bookmark_id != Bookmark.bookmark_id)
            {
                AddErrorMessages(VdcBllMessages.VAR__ACTION__UPDATE, VdcBllMessages.BOOKMARK_WITH_NAME_EXISTS);
                return false;
            }

            return true;
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.UpdateBookmark(Bookmark);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_UPDATE_BOOKMARK_SUCCESS : AuditLogType.USER_UPDATE_BOOKMARK_FAILED;
            }
        }
    }
}
