/*
 * Carries the selected bookmark to handlers of a navigation event.
 */
using System;
using VdcDAL;

namespace UI.Common
{
	public sealed class BookmarkEventArgs : EventArgs
	{
		public bookmarks Bookmark { get; private set; }

		public BookmarkEventArgs(bookmarks bookmark)
		{
			Bookmark = bookmark;
		}
	}
}
