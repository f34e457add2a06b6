using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Npgsql;
using SmtpSink;
using VdcBLL;
using VdcCommon.Interfaces;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcNotification;
using VdcUtils;
using Tests.BllHosts;
using Xunit;
using static Tests.BllUsers.UsersRolesAndPermissionsTests;

namespace Tests.BllUsers
{
    /// <summary>
    /// The audit log of actions run through the backend, read back by the event search; an event subscription
    /// added and refused twice; its e-mail notification sent by VdcNotification's NotificationService pass through the SMTP
    /// stand-in on 127.0.0.1 (mail options set in the database and restored) and read back from the
    /// notification history; the shipped event map.
    /// </summary>
    [Collection("BllHosts")]
    public class EventsAndNotificationTests : IDisposable
    {
        /// <summary>
        /// Used only for direct SQL on rows the backend offers no action for.
        /// </summary>
        private const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=telvatix;Username=vdc;Password=vdc";
        private readonly BackendSession _session;
        private readonly string _directorySession;
        private readonly string _userName = BackendSession.Name("auditor");
        /// <summary>
        /// A fresh session id per test instance, so entries are tied to this instance's user name.
        /// </summary>
        private readonly string _sessionId = Guid.NewGuid().ToString();

        static EventsAndNotificationTests()
        {
            // Set in the static constructor so the switch is in place before the first Npgsql
            // connection opens; it keeps Npgsql's older mapping of DateTime values to timestamps.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public EventsAndNotificationTests(BackendSession session)
        {
            _session = session;
            _directorySession = DirectorySession(session);
            // the super user under a name of his own, so that the audit entries of this test are found by it
            SessionContainer.Instance.SetData(_sessionId, "VdcUser", new VdcUser(session.UserId, _userName, "vdc.local"));
        }

        public void Dispose()
        {
            // Both sessions are cleared so later tests do not find this user data under them.
            SessionContainer.Instance.SetData(_sessionId, "VdcUser", null);
            SessionContainer.Instance.SetData(_directorySession, "VdcUser", null);
        }

        private List<AuditLog> Events(string search)
        {
            return ((List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, new SearchParameters(search, SearchType.AuditLog) { MaxCount = 100 }).ReturnValue).Cast<AuditLog>().ToList();
        }

        private static int Sql(string text, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(text, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Values are bound as p0, p1 and so on, matching @p0, @p1 in the SQL text.
                        command.Parameters.AddWithValue("p" + i, values[i]);
                    }
                    return command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void ActionsAreAuditedAndFoundByTheEventSearch()
        {
            string tag = BackendSession.Name("tag"), bookmark = BackendSession.Name("bm");
            Assert.True(Run(_sessionId, VdcActionType.AddTag, new TagsOperationParameters(new tags { tag_name = tag, parent_id = -1, type = TagsType.GeneralTag })).Succeeded);
            Assert.True(Run(_sessionId, VdcActionType.AddBookmark, new BookmarksOperationParameters(new bookmarks { bookmark_name = bookmark, bookmark_value = "Vms:" })).Succeeded);
            // refused: no command runs, nothing is audited
            Assert.False(Run(_sessionId, VdcActionType.AddTag, new TagsOperationParameters(new tags { tag_name = tag, parent_id = -1 })).CanDoAction);
            int tagId = DbFacade.Instance.GetTagByTagName(tag).tag_id;
            Assert.True(Run(_sessionId, VdcActionType.RemoveTag, new TagsActionParametersBase(tagId)).Succeeded);
            Assert.True(Run(_sessionId, VdcActionType.RemoveBookmark, new BookmarksParametersBase(DbFacade.Instance.GetBookmarkByName(bookmark).bookmark_id)).Succeeded);

            // Searching by this test's own user name leaves out entries from every other test.
            List<AuditLog> mine = Events("Events: usrname = " + _userName);
            // In id order; the refused AddTag added no entry, so there are exactly four.
            Assert.Equal(new[] { "TAG_ADDED", "USER_ADD_BOOKMARK_SUCCESS", "TAG_REMOVED", "USER_REMOVE_BOOKMARK_SUCCESS" },
                mine.OrderBy(e => e.audit_log_id).Select(e => e.log_type.ToString()));
            // The name is this test's own, but the id is still the session user's.
            Assert.All(mine, e => Assert.Equal(_session.UserId, e.user_id));
            // The type filter takes the numeric value of the AuditLogType.
            Assert.Equal(new[] { "TAG_ADDED" }, Events("Events: usrname = " + _userName + " and type = " + (int)AuditLogType.TAG_ADDED).Select(e => e.log_type.ToString()));
        }

        [Fact]
        public void EveryNotificationEventHasItsMapRow()
        {
            var map = ((List<event_map>)Backend.Instance.RunQuery(VdcQueryType.GetNotificationEventMap, new VdcQueryParametersBase()).ReturnValue)
                .ToDictionary(m => m.event_up_name, m => m.event_down_name);
            // Every event a subscription can name needs an event_map row.
            foreach (AuditLogType type in global::VdcCommon.VdcEventNotificationUtils.GetNotificationEvents().Values.SelectMany(t => t))
            {
                Assert.True(map.ContainsKey(type.ToString()), type.ToString());
                // Throws, failing the test, if the mapped name is not an AuditLogType member.
                Enum.Parse(typeof(AuditLogType), map[type.ToString()]);
            }
        }

        [Fact]
        public void SubscribedEventIsMailedAndRecordedInTheHistory()
        {
            // an event of this test's own name stands for the audit entries of type USER_UPDATE_BOOKMARK_SUCCESS
            string eventName = BackendSession.Name("BmRenamed");
            // The row is removed in finally, after the rows that name this event.
            Sql("INSERT INTO event_map (event_up_name, event_down_name) VALUES (@p0, @p1)", eventName, AuditLogType.USER_UPDATE_BOOKMARK_SUCCESS.ToString());
            // Remembered so finally removes Alice only when this test added her.
            bool aliceWasThere = DbFacade.Instance.GetUserByUserId(Alice) != null;
            string address = _userName + "@vdc.local";
            var subscription = new event_subscriber(eventName, 0, address, Alice, string.Empty);
            string folder = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
            // The sink's real port is read later from sink.Port, not from the 0 passed here.
            var sink = new SmtpSinkServer(0, folder);
            sink.Start();
            // Copies of the original options, each added before its option is changed, so finally
            // restores just those.
            var changed = new List<VdcOption>();
            try
            {
                // the subscriber comes from the directory; the same subscription again and an unknown event are refused
                VdcReturnValueBase added = Run(_directorySession, VdcActionType.AddEventSubscription, new EventSubscriptionParametesBase(subscription, "vdc.local"));
                Assert.True(added.Succeeded, Messages(added));
                Assert.Contains(VdcBllMessages.UC_SUBSCRIPTION_ALREADY_EXIST.ToString(), Run(_directorySession, VdcActionType.AddEventSubscription, new EventSubscriptionParametesBase(subscription, "vdc.local")).CanDoActionMessages);
                Assert.Contains(VdcBllMessages.UC_WRONG_EVENT_TYPE.ToString(), Run(_directorySession, VdcActionType.AddEventSubscription,
                    new EventSubscriptionParametesBase(new event_subscriber("NO_SUCH_EVENT", 0, address, Alice, string.Empty), "vdc.local")).CanDoActionMessages);
                var listed = (List<event_subscriber>)Backend.Instance.RunQuery(VdcQueryType.GetEventSubscribersBySubscriberId, new GetEventSubscribersBySubscriberIdParameters(Alice)).ReturnValue;
                Assert.Equal(address, Assert.Single(listed, s => s.event_up_name == eventName).method_address);

                // the audited action: a bookmark renamed
                string bookmark = BackendSession.Name("bm"), renamed = BackendSession.Name("renamed");
                Assert.True(Run(_sessionId, VdcActionType.AddBookmark, new BookmarksOperationParameters(new bookmarks { bookmark_name = bookmark, bookmark_value = "Vms:" })).Succeeded);
                bookmarks mark = DbFacade.Instance.GetBookmarkByName(bookmark);
                mark.bookmark_name = renamed;
                Assert.True(Run(_sessionId, VdcActionType.UpdateBookmark, new BookmarksOperationParameters(mark)).Succeeded);
                // Removed only to leave no bookmark behind; the result is not checked.
                Run(_sessionId, VdcActionType.RemoveBookmark, new BookmarksParametersBase(mark.bookmark_id));
                // Single fails unless exactly one rename entry by this user exists.
                long auditId = Events("Events: usrname = " + _userName + " and type = " + (int)AuditLogType.USER_UPDATE_BOOKMARK_SUCCESS).Single().audit_log_id;

                // the mail server as the options name it
                foreach (var option in new Dictionary<string, string> { { "ENMailHost", "127.0.0.1" }, { "ENMailPort", sink.Port.ToString() }, { "ENMailUser", "vdc-notifier@vdc.local" }, { "ENMailEnableSsl", "false" } })
                {
                    VdcOption stored = DbFacade.Instance.GetVdcOptionByName(option.Key, "general");
                    // The copy is taken before stored is changed, since stored itself is written
                    // back below.
                    changed.Add(new VdcOption { option_id = stored.option_id, option_name = stored.option_name, option_value = stored.option_value, version = stored.version });
                    stored.option_value = option.Value;
                    DbFacade.Instance.UpdateVdcOption(stored);
                }
                // Config reads through a fresh DBConfigUtils once the options are written; finally
                // does the same after restoring them.
                Config.ConfigUtils = new DBConfigUtils();

                // One pass over the due events.
                new NotificationService().ProcessEvents();

                // Picked by the user name in the body; Single fails if no such mail or more than
                // one was written.
                string mail = Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText).Single(m => m.Contains("user " + _userName + "."));
                Assert.Contains("X-Envelope-To: " + address, mail);
                Assert.Contains("Subject: " + eventName, mail);
                var history = new event_notification_histRepository(Config.GetValue<string>(ConfigValues.DefaultDataBaseName)).GetAllFromevent_notification_hist();
                event_notification_hist sent = Assert.Single(history, h => h.audit_log_id == auditId && h.subscriber_id == Alice);
                Assert.True(sent.status, sent.reason);
                Assert.Equal(eventName, sent.event_name);
                // Trimmed before comparing, as the stored value may carry padding.
                Assert.Equal("EMAIL", sent.method_type.Trim());
                // recorded, so no longer due
                Assert.DoesNotContain(DbFacade.Instance.GetAllFromevent_audit_log_subscriber(), e => e.subscriber_id == Alice && e.audit_log_id == auditId);

                Assert.True(Run(_directorySession, VdcActionType.RemoveEventSubscription, new EventSubscriptionParametesBase(subscription, "vdc.local")).Succeeded);
                // After removal Alice has no subscriptions left.
                Assert.Empty(DbFacade.Instance.Getevent_subscribersBySubscriberId(Alice));
                // Removing it again is refused.
                Assert.Contains(VdcBllMessages.UC_SUBSCRIPTION_NOT_EXIST.ToString(), Run(_directorySession, VdcActionType.RemoveEventSubscription, new EventSubscriptionParametesBase(subscription, "vdc.local")).CanDoActionMessages);
            }
            finally
            {
                // Cleanup runs even when an assert fails: options are restored first, then rows
                // naming eventName are deleted before its event_map row.
                sink.Stop();
                foreach (VdcOption option in changed)
                {
                    DbFacade.Instance.UpdateVdcOption(option);
                }
                Config.ConfigUtils = new DBConfigUtils();
                Sql("DELETE FROM event_notification_hist WHERE subscriber_id = @p0 AND event_name = @p1", Alice, eventName);
                Sql("DELETE FROM event_subscriber WHERE subscriber_id = @p0 AND event_up_name = @p1", Alice, eventName);
                Sql("DELETE FROM event_map WHERE event_up_name = @p0", eventName);
                // Only a user this test brought in is removed.
                if (!aliceWasThere && DbFacade.Instance.GetUserByUserId(Alice) != null)
                {
                    Run(_directorySession, VdcActionType.RemoveUser, new AdElementParametersBase(Alice));
                }
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
