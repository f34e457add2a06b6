using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Tests.BllHosts;
using Xunit;
using static Tests.BllUsers.UsersRolesAndPermissionsTests;

namespace Tests.BllUsers
{
    /// <summary>Bookmarks (saved searches) and custom actions (scripts shown on a tab) through the backend.</summary>
    [Collection("BllHosts")]
    public class BookmarksAndCustomActionsTests
    {
        private readonly BackendSession _session;

        public BookmarksAndCustomActionsTests(BackendSession session)
        {
            _session = session;
        }

        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            // Every action here runs under the shared session's id.
            return UsersRolesAndPermissionsTests.Run(_session.SessionId, type, parameters);
        }

        [Fact]
        public void BookmarksAreAddedRenamedRefusedANameTakenAndRemoved()
        {
            // Two distinct unique names, so the second can later be used to collide with the
            // first.
            var names = new[] { BackendSession.Name("bm"), BackendSession.Name("bm") };
            foreach (string name in names)
            {
                Assert.True(Run(VdcActionType.AddBookmark, new BookmarksOperationParameters(new bookmarks { bookmark_name = name, bookmark_value = "Vms: name = " + name })).Succeeded);
            }
            // Other bookmarks may exist, so the list is narrowed to the two made here.
            List<bookmarks> all = ((List<bookmarks>)Backend.Instance.RunQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase()).ReturnValue).Where(b => names.Contains(b.bookmark_name)).ToList();
            Assert.Equal(2, all.Count);

            bookmarks first = all.Single(b => b.bookmark_name == names[0]);
            // A fresh unique name, so this rename must succeed.
            first.bookmark_name = BackendSession.Name("bm-renamed");
            VdcReturnValueBase renamed = Run(VdcActionType.UpdateBookmark, new BookmarksOperationParameters(first));
            Assert.True(renamed.Succeeded, Messages(renamed));
            Assert.Equal(first.bookmark_name, ((bookmarks)Backend.Instance.RunQuery(VdcQueryType.GetBookmarkById, new GetBookmarkByIdParameters(first.bookmark_id)).ReturnValue).bookmark_name);
            // Taking the other bookmark's name must be refused.
            first.bookmark_name = names[1];
            Assert.Contains(VdcBllMessages.BOOKMARK_WITH_NAME_EXISTS.ToString(), Run(VdcActionType.UpdateBookmark, new BookmarksOperationParameters(first)).CanDoActionMessages);

            foreach (bookmarks bookmark in all)
            {
                Assert.True(Run(VdcActionType.RemoveBookmark, new BookmarksParametersBase(bookmark.bookmark_id)).Succeeded);
                Assert.Null(DbFacade.Instance.GetBookmarkById(bookmark.bookmark_id));
            }
        }

        [Fact]
        public void CustomActionsAreAddedListedUpdatedRefusedATakenNameAndRemoved()
        {
            var names = new[] { BackendSession.Name("ca"), BackendSession.Name("ca") };
            foreach (string name in names)
            {
                VdcReturnValueBase added = Run(VdcActionType.AddCustomAction, new CustomActionOperationParameters(
                    new custom_actions { action_name = name, path = name + ".ps1", tab = TabType.Vms, description = "test" }));
                Assert.True(added.Succeeded, Messages(added));
            }
            // Same name on the same tab as an existing action: refused.
            VdcReturnValueBase twice = Run(VdcActionType.AddCustomAction, new CustomActionOperationParameters(
                new custom_actions { action_name = names[0], path = "x.ps1", tab = TabType.Vms }));
            Assert.Contains(VdcBllMessages.CUSTOM_ACTION_NAME_TAB_DUPLICATE.ToString(), twice.CanDoActionMessages);

            List<custom_actions> listed = ((List<custom_actions>)Backend.Instance.RunQuery(VdcQueryType.GetAllCustomActions, new VdcQueryParametersBase()).ReturnValue)
                .Where(a => names.Contains(a.action_name)).OrderBy(a => a.action_id).ToList();
            Assert.Equal(names, listed.Select(a => a.action_name));

            custom_actions first = listed[0];
            // Only the description changes, so the update collides with nothing.
            first.description = "edited";
            Assert.True(Run(VdcActionType.UpdateCustomAction, new CustomActionOperationParameters(first)).Succeeded);
            Assert.Equal("edited", ((custom_actions)Backend.Instance.RunQuery(VdcQueryType.GetCustomAction, new GetCustomActionParameters(first.action_id)).ReturnValue).description);
            // The other action's name on the same tab: refused.
            first.action_name = names[1];
            Assert.Contains(VdcBllMessages.CUSTOM_ACTION_NAME_TAB_DUPLICATE.ToString(), Run(VdcActionType.UpdateCustomAction, new CustomActionOperationParameters(first)).CanDoActionMessages);

            foreach (custom_actions action in listed)
            {
                Assert.True(Run(VdcActionType.RemoveCustomAction, new CustomActionOperationParameters(action)).Succeeded);
                Assert.Null(DbFacade.Instance.GetCustomActionById(action.action_id));
            }
        }
    }
}
