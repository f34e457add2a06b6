using System;
using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using Xunit;

namespace Tests.VdcBLL
{
    /// <summary>
    /// Backend's entry points: actions and queries run through the factory against the database (telvatix on
    /// 127.0.0.1; a command commits its own transaction and the data layer's, so the server needs
    /// max_prepared_transactions > 0), and the doors that refuse what a caller may not run.
    /// </summary>
    public class BackendTests
    {
        [Fact]
        public void BookmarkIsAddedReadRefusedTwiceAndRemovedThroughTheBackend()
        {
            // A fresh name per run keeps the first add clear of bookmarks left by earlier runs.
            // The duplicate add further down relies on this one existing.
            string name = "bll-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            VdcReturnValueBase added = Backend.Instance.RunAction(VdcActionType.AddBookmark,
                new BookmarksOperationParameters(new bookmarks { bookmark_name = name, bookmark_value = "vms: name = x" }));
            Assert.True(added.Succeeded);

            VdcQueryReturnValue read = Backend.Instance.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(name));
            bookmarks stored = Assert.IsType<bookmarks>(read.ReturnValue);
            Assert.Equal("vms: name = x", stored.bookmark_value);

            // This is the same name with a different value. The duplicate is caught by the checks,
            // so it shows up in CanDoAction and its messages rather than as a failed run.
            VdcReturnValueBase again = Backend.Instance.RunAction(VdcActionType.AddBookmark,
                new BookmarksOperationParameters(new bookmarks { bookmark_name = name, bookmark_value = "other" }));
            Assert.False(again.CanDoAction);
            Assert.Contains(VdcBllMessages.BOOKMARK_WITH_NAME_EXISTS.ToString(), again.CanDoActionMessages);

            List<VdcReturnValueBase> removed = Backend.Instance.RunMultipleActions(VdcActionType.RemoveBookmark,
                new List<VdcActionParametersBase> { new BookmarksParametersBase(stored.bookmark_id) });
            Assert.True(Assert.Single(removed).CanDoAction);
            // RunMultipleActions answers after the checks and runs the commands on the thread pool.
            for (int i = 0; i < 100 && Backend.Instance.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(name)).ReturnValue != null; i++)
            {
                // The loop makes at most 100 polls at 100 ms each, so it waits about ten seconds
                // before the final assertion decides.
                System.Threading.Thread.Sleep(100);
            }
            Assert.Null(Backend.Instance.RunQuery(VdcQueryType.GetBookmarkByName, new GetBookmarkByNameParameters(name)).ReturnValue);
        }

        [Fact]
        public void LoginRunsOnlyTheLoginActionTypes()
        {
            // Login is handed a non-login action type and must come back refused as unauthorized
            // instead of running it.
            var parameters = new LoginUserParameters("u", "p", "d", "os", "browser", "client") { ActionType = VdcActionType.AddBookmark };
            VdcReturnValueBase refused = Backend.Instance.Login(parameters);
            Assert.False(refused.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_USER_IS_NOT_AUTHORIZED.ToString(), refused.CanDoActionMessages);
        }

        [Fact]
        public void PublicQueriesAreLimitedToTheirList()
        {
            // GetAllBookmarks is not on the public list. The refusal arrives as a failed query
            // carrying the message name in ExceptionString, not as a thrown exception.
            VdcQueryReturnValue refused = Backend.Instance.RunPublicQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase());
            Assert.False(refused.Succeeded);
            Assert.Equal(VdcBllMessages.USER_IS_NOT_AUTHORIZED.ToString(), refused.ExceptionString);
        }
    }
}
