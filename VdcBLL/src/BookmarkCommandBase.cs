/*
 * Base for the bookmark commands. It resolves the bookmark for the id in the parameters, loading
 * it through DbFacade on first use and keeping it, and exposes the bookmark's name and value as
 * the audit log fields named in the attributes. Its two helpers append failure messages to
 * ReturnValue.CanDoActionMessages for the subclasses' CanDoAction checks.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    
    [CustomLogField("BookmarkName")]
    [CustomLogField("BookmarkValue")]
    internal abstract class BookmarkCommandBase : CommandBase
    {
        #region Ctor

        internal BookmarkCommandBase(BookmarksParametersBase parameters)
            : base(parameters) { }

        internal BookmarkCommandBase() { }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the loaded bookmark; if the lookup finds nothing it stays null, and each later
        /// read of Bookmark queries the database again.
        /// </summary>
        bookmarks mBookmark;
        protected virtual bookmarks Bookmark
        {
            get
            {
                if (mBookmark == null)
                {
                    mBookmark = DbFacade.Instance.GetBookmarkById(BookmarkId);
                }
                return mBookmark;
            }
        }

        public string BookmarkValue
        {
            get
            {
                if (Bookmark == null)
                {
                    return null;
                }
                return Bookmark.bookmark_value;
            }
        }

        string mBookmarkName;
        public string BookmarkName
        {
            get
            {
                // A name set through the setter is returned as is; otherwise the name is copied
                // from the bookmark on the first read that finds one and is kept from then on.
                if (mBookmarkName == null && Bookmark != null)
                {
                    mBookmarkName = Bookmark.bookmark_name;
                }
                return mBookmarkName;
            }
            set
            {
                mBookmarkName = value;
            }
        }

        public int BookmarkId
        {
            // Requires the parameters to be a BookmarksParametersBase; with any other type the
            // cast yields null and this getter throws.
            get { return (Parameters as BookmarksParametersBase).BookmarkId; }
        }
        #endregion

        #region Helper methods

        protected void AddErrorMessages(VdcBllMessages messageActionTypeParameter, VdcBllMessages messageReason)
        {
            // The messages are added in a fixed order: the insufficient-permissions message, then
            // the action, then the reason.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_INSUFFICIENT_PERMISSIONS.ToString());
            ReturnValue.CanDoActionMessages.Add(messageActionTypeParameter.ToString());
            ReturnValue.CanDoActionMessages.Add(messageReason.ToString());
        }

        protected void AddInvalidIdErrorMessages(VdcBllMessages messageActionTypeParameter)
        {
            // Unlike AddErrorMessages, no permissions message is added first, and the reason is
            // the not-found-for-update message for every caller.
            ReturnValue.CanDoActionMessages.Add(messageActionTypeParameter.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NO_BOOKMARK_FOUND_FOR_UPDATE.ToString());
        }
        #endregion
        
    }
}
