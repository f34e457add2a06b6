using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using Xunit;

namespace Tests.VdcFrontend
{
    // The frontend's own rules that need no running backend. The test process runs the frontend in
    // WCF mode (RemoteBackend true in tests/App.config), so no backend is loaded or called.
    public class FrontendRulesTests
    {
        [Fact]
        public void RegisteredListTakesRemovalsUpdatesInPlaceAndAdditions()
        {
            var list = new QueryListIVdcQueryableUpdatableData();
            var first = new bookmarks("first", "Vms: status=up", 1);
            var second = new bookmarks("second", "Hosts:", 2);
            list.Add(first);
            list.Add(second);

            // Id 1 is both removed and given an update, and the assertions expect the removal to
            // hold with nothing added back for it. Id 2 is only updated, and id 3 is new.
            list.QueryDataChanged(new ListIVdcQueryableUpdatedData(
                new Dictionary<object, IVdcQueryable> { { 3, new bookmarks("third", "Events:", 3) } },
                new List<object> { 1 },
                new Dictionary<object, IVdcQueryable> { { 1, new bookmarks("gone", "", 1) }, { 2, new bookmarks("renamed", "Hosts: name=a", 2) } }));

            Assert.Equal(2, list.Count);
            // Assert.Same rather than Equal: an update must change the object already in the list,
            // not replace it.
            Assert.Same(second, list[0]);
            Assert.Equal("renamed", second.bookmark_name);
            Assert.Equal("Hosts: name=a", second.bookmark_value);
            // Additions go after the entries that remain.
            Assert.Equal(3, list[1].QueryableId);
        }

        [Fact]
        public void RegisteringASearchForASingleObjectIsRefused()
        {
            var callback = new BackendCallback();
            IVdcQueryable data = null;

            // A search registered with a single result slot (ref data) is refused; the test
            // expects searches to need a list.
            Assert.Throws<ArgumentException>(() =>
                callback.RegisterQuery(VdcQueryType.Search, new SearchParameters("Vms:", SearchType.VM), ref data));
        }

        [Fact]
        public void ActionFaultFromTheServiceIsTranslatedBeforeTheHandlerSeesIt()
        {
            var handler = new RecordingHandler();
            // The events handler is static, so it is reset in finally to keep it from reaching
            // other tests.
            Frontend.InitEventsHandler(handler);
            try
            {
                new BackendCallback().BackendException(VdcActionType.RunVm, new VdcFault { Message = "VDS_NETWORK_ERROR" });
            }
            finally
            {
                Frontend.InitEventsHandler(null);
            }

            Assert.Equal(VdcActionType.RunVm, handler.FailedAction);
            // The service's message code reaches the handler already translated into readable
            // text.
            Assert.Equal("vds network error", handler.FailedFault.Message);
        }

        private class RecordingHandler : IFrontendEventsHandler
        {
            public VdcActionType FailedAction;
            public VdcFault FailedFault;

            public void ConnectionClosed(Exception ex) { }
            public void RunActionFailed(List<VdcReturnValueBase> returnValues) { }
            public void RunActionExecutionFailed(VdcActionType action, VdcFault fault)
            {
                FailedAction = action;
                FailedFault = fault;
            }
            public void RunQueryFailed(VdcQueryReturnValue returnValue) { }
            public void PublicConnectionClosed(Exception ex) { }
            public SynchronizationContext GuiSynchronizationContext { get { return null; } }
        }
    }
}
