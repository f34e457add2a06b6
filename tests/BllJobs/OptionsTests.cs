using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>Options: the GetConfigurationValue query and the SetConfigurationValue action.</summary>
    [Collection("BllJobs")]
    public class OptionsTests
    {
        private readonly BackendStart _backend;

        public OptionsTests(BackendStart backend)
        {
            _backend = backend;
        }

        private object Read(ConfigurationValues value)
        {
            // Values come back as objects, so Assert.Equal also checks their type: 16 as a long or
            // a string would fail.
            VdcQueryReturnValue read = Backend.Instance.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(value));
            Assert.True(read.Succeeded);
            return read.ReturnValue;
        }

        [Fact]
        public void ValuesAreReadAsTheirTypesFromTheDatabaseOptions()
        {
            // rows of insert_data.sql
            Assert.Equal(16, Read(ConfigurationValues.MaxNumOfVmCpus));
            Assert.Equal(100, Read(ConfigurationValues.SearchResultsLimit));
            Assert.Equal(true, Read(ConfigurationValues.SSLEnabled));
            Assert.Equal(DbFacade.Instance.GetVdcOptionByName("VdcVersion", "general").option_value, Read(ConfigurationValues.VdcVersion));
        }

        [Fact]
        public void SetValueIsStoredAndReadBackAndAnUnknownOptionIsRefused()
        {
            // The stored row is kept so the finally block can write the old value back.
            VdcOption stored = DbFacade.Instance.GetVdcOptionByName("MaxVmsInPool", "general");
            string previous = stored.option_value;
            try
            {
                VdcReturnValueBase set = Backend.Instance.RunAction(VdcActionType.SetConfigurationValue,
                    new SetConfigurationValueParametes(new VdcOption { option_name = "MaxVmsInPool", option_value = "777" }) { SessionId = _backend.SessionId });
                Assert.True(set.Succeeded);
                Assert.Equal("777", DbFacade.Instance.GetVdcOptionByName("MaxVmsInPool", "general").option_value);
                // the backend holds options read at start: a new load (as at the next start) reads the new value
                Config.ConfigUtils = new DBConfigUtils();
                Assert.Equal(777, Read(ConfigurationValues.MaxVmsInPool));

                VdcReturnValueBase unknown = Backend.Instance.RunAction(VdcActionType.SetConfigurationValue,
                    new SetConfigurationValueParametes(new VdcOption { option_name = "NoSuchOption", option_value = "1" }) { SessionId = _backend.SessionId });
                // An unknown option name is refused before the action runs.
                Assert.False(unknown.CanDoAction);
                Assert.Contains(VdcBllMessages.CONFIG_ILLEGAL_PARAMETER.ToString(), unknown.CanDoActionMessages);
            }
            finally
            {
                // Written back and reloaded, so later tests see the original value.
                stored.option_value = previous;
                DbFacade.Instance.UpdateVdcOption(stored);
                Config.ConfigUtils = new DBConfigUtils();
            }
        }
    }
}
