/*
 * Parameter objects for bookmark actions. The base carries a bookmark id, and the operation
 * subclass carries a whole bookmarks record and takes the base id from that record's bookmark_id
 * field, so the two can't disagree. Private readonly fields are the members marked for data
 * contract serialization.
 */
using VdcDAL;

namespace VdcCommon.VdcAction
{
    #region Bookmarks
    [System.Runtime.Serialization.DataContractAttribute()]
    public class BookmarksParametersBase : VdcActionParametersBase
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly int _bookmarkId;

        public BookmarksParametersBase(int bookmarkId)
        {
            _bookmarkId = bookmarkId;
        }

        public int BookmarkId
        {
            get { return _bookmarkId; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class BookmarksOperationParameters : BookmarksParametersBase
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly bookmarks _bookmark;


        /// <summary>
        /// The id passed to the base is read from bookmark.bookmark_id, so a null bookmark throws
        /// NullReferenceException before the body runs.
        /// </summary>
        public BookmarksOperationParameters(bookmarks bookmark)
            : base(bookmark.bookmark_id)
        {
            _bookmark = bookmark;
        }

        public bookmarks Bookmark
        {
            get { return _bookmark; }
        }

    }
    #endregion
}
