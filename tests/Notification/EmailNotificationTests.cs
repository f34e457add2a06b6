using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SmtpSink;
using VdcDAL;
using VdcNotification;
using VdcUtils;
using Xunit;

namespace Tests.Notification
{
    /// <summary>
    /// The e-mail options as the settings give them: the mail server is the SMTP stand-in on 127.0.0.1.
    /// </summary>
    class MailConfig : AppConfigUtils
    {
        readonly int mPort;

        public MailConfig(int port)
        {
            mPort = port;
        }

        /// <summary>
        /// Only the mail options are answered here. Every other option comes from the base
        /// settings.
        /// </summary>
        protected override object GetValue(DataType type, string name, object defaultValue)
        {
            switch (name)
            {
                case "ENMailHost": return "127.0.0.1";
                case "ENMailPort": return mPort;
                case "ENMailEnableSsl": return false;
                case "ENMailIsBodyHtml": return false;
                // Becomes the envelope sender, as the sink's X-Envelope-From header shows.
                case "ENMailUser": return "vdc-notifier@vdc.local";
            }
            return base.GetValue(type, name, defaultValue);
        }
    }

    /// <summary>
    /// Config.ConfigUtils is static and swapped per test, so these tests must not overlap.
    /// </summary>
    [CollectionDefinition("Notification", DisableParallelization = true)]
    public class NotificationCollection { }

    [Collection("Notification")]
    public class EmailNotificationTests : IDisposable
    {
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Taken when the test instance is made, before Notify swaps the config, and restored in
        /// Dispose.
        /// </summary>
        readonly IConfigUtilsInterface mPreviousConfig = Config.ConfigUtils;
        readonly event_notification_methods mEmail = new event_notification_methods(1, "EMAIL");

        public void Dispose()
        {
            Config.ConfigUtils = mPreviousConfig;
            if (Directory.Exists(mFolder))
            {
                Directory.Delete(mFolder, true);
            }
        }

        bool Notify(int port, out string reason)
        {
            Config.ConfigUtils = new MailConfig(port);
            NotificationMethodFactory.Create(new List<event_notification_methods> { mEmail });
            var subscriber = new event_subscriber("VM_DOWN", 1, "admin@vdc.local", Guid.NewGuid(), string.Empty);
            // The user's address differs from the subscriber's, so the asserts show the mail goes
            // to the subscriber.
            var user = new DbUser { email = "someone-else@vdc.local" };
            return NotificationMethodFactory.Notify("VM vm1 is down", "vm1 went down at 10:00", subscriber, user, out reason, mEmail);
        }

        [Fact]
        public void EventNotificationIsMailedToTheSubscriber()
        {
            // Port 0: a free port is chosen, and it is read back through sink.Port.
            var sink = new SmtpSinkServer(0, mFolder);
            sink.Start();
            try
            {
                string reason;
                Assert.True(Notify(sink.Port, out reason), reason);

                // Single fails unless exactly one message was written.
                string mail = File.ReadAllText(Directory.GetFiles(mFolder, "*.eml").Single());
                Assert.Contains("X-Envelope-From: vdc-notifier@vdc.local", mail);
                Assert.Contains("X-Envelope-To: admin@vdc.local", mail);
                Assert.Contains("Subject: VM vm1 is down", mail);
                Assert.Contains("vm1 went down at 10:00", mail);
            }
            finally
            {
                sink.Stop();
            }
        }

        [Fact]
        public void UnreachableMailServerGivesFalseAndTheReason()
        {
            // A port bound and released at once has nothing listening on it, so the mail server
            // connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string reason;
            Assert.False(Notify(closedPort, out reason));
            Assert.NotEmpty(reason);
        }
    }
}
