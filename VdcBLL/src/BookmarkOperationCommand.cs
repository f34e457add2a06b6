/*
 * Base for bookmark commands whose parameters carry a whole bookmark object: Bookmark returns that
 * object from the parameters rather than loading it by id, so BookmarkName and BookmarkValue show
 * the submitted values.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal abstract class BookmarkOperationCommand : BookmarkCommandBase
    {
        internal BookmarkOperationCommand(BookmarksOperationParameters parameters)
            : base(parameters) { }

        protected override bookmarks Bookmark
        {
            get { return BookmarksOperationParameters.Bookmark; }
        }

        protected BookmarksOperationParameters BookmarksOperationParameters
        {
            get { return Parameters as BookmarksOperationParameters; }
        }
    }
}
