using VdcBLL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>Backend.Instance.Initialize() on this machine: PostgreSQL and the managers it starts.</summary>
    [Collection("BllJobs")]
    public class BackendStartTests
    {
        [Fact]
        public void InitializeLoadsOptionsFromTheDatabaseStartsTheManagersAndLogsIt()
        {
            // options come from vdc_options (App.config says vdc.local for DomainName)
            Assert.IsType<DBConfigUtils>(Config.ConfigUtils);
            // The value must equal the database row, which shows it was loaded from vdc_options
            // rather than App.config.
            Assert.Equal(DbFacade.Instance.GetVdcOptionByName("DomainName", "general").option_value,
                Config.GetValue<string>(ConfigValues.DomainName));
            Assert.NotNull(Backend.Instance.ResourceManager);
            Assert.True(global::LicenseManager.LicenseManager.Instance.LicenseSettings.IsInNoLicenseState);

            Assert.True(BackendStart.StartLog != null, "the backend was started without BackendStart.EnsureStarted(): every fixture that starts it must call that");
            // Prefix matches only, so the order of the steps is not checked; MacPoolManager has no
            // colon.
            foreach (string step in new[] { "Start time:", "VDSBrokerFrontend:", "InitAsyncTaskManager:", "LicenseManager:", "MacPoolManager", "ErrorTranslator:" })
            {
                Assert.Contains(BackendStart.StartLog, m => m.StartsWith(step));
            }
        }
    }
}
