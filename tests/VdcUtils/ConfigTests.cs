using System;
using System.Collections.Generic;
using VdcUtils;
using Xunit;

namespace Tests.VdcUtils
{
    public class ConfigTests : IDisposable
    {
        // Other tests start the backend, which reads its options from the database from then on.
        readonly IConfigUtilsInterface mPrevious = Config.ConfigUtils;

        public ConfigTests()
        {
            // xUnit builds one instance per test, so each test reads app settings and Dispose
            // restores the previous source.
            Config.ConfigUtils = new AppConfigUtils();
        }

        public void Dispose()
        {
            Config.ConfigUtils = mPrevious;
        }

        [Fact]
        public void MissingOptionGivesItsDeclaredDefault()
        {
            // The option is absent from app settings, so its declared default applies.
            Assert.Equal(5, Config.GetValue<int>(ConfigValues.PSAsyncActionTimeOutInMinutes));
            Assert.Equal(new HashSet<Version> { new Version(4, 4), new Version(4, 5) },
                         Config.GetValue<HashSet<Version>>(ConfigValues.SupportedVDSMVersions));
        }

        [Fact]
        public void VersionListFromAppSettingsDropsRepeatedVersions()
        {
            var levels = Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels);
            // The set collapses the repeated versions, leaving three.
            Assert.Equal(new HashSet<Version> { new Version(2, 1), new Version(2, 2), new Version(2, 3) }, levels);
        }

        [Fact]
        public void CommaSeparatedStringOptionIsSplit()
        {
            Assert.Equal(new List<string> { "1", "2", "4" }, Config.GetValue<List<string>>(ConfigValues.ValidNumOfMonitors));
        }

        [Fact]
        public void ValueOfWrongTypeFallsBackToDefault()
        {
            // A setting that does not parse as int gives the default, 120, rather than throwing.
            Assert.Equal(120, Config.GetValue<int>(ConfigValues.SelectCommandTimeout));
        }
    }
}
