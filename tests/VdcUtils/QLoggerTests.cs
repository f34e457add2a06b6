using System.Linq;
using log4net.Appender;
using log4net.Config;
using VdcUtils;
using Xunit;

namespace Tests.VdcUtils
{
    public class QLoggerTests
    {
        [Fact]
        public void FormattedMessageReachesTheRootLoggersAppender()
        {
            var appender = new MemoryAppender();
            // This attaches the appender to the root logger. QLogger writes through log4net, so
            // its events arrive here.
            BasicConfigurator.Configure(appender);

            QLogger.Instance.InfoFormat("host {0} is {1}", "h1", "Up");
            QLogger.Instance.Error("failed");

            var events = appender.GetEvents();
            // InfoFormat must render its arguments into the message.
            Assert.Contains(events, e => e.RenderedMessage == "host h1 is Up" && e.Level == log4net.Core.Level.Info);
            Assert.Contains(events, e => e.RenderedMessage == "failed" && e.Level == log4net.Core.Level.Error);
        }
    }
}
