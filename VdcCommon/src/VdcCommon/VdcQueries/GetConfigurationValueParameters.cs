using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// One configuration value; Version names the version it is read for (null: the general value).
    /// </summary>
    [DataContract]
    public class GetConfigurationValueParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly ConfigurationValues _configValue;

        public GetConfigurationValueParameters(ConfigurationValues configValue)
        {
            _configValue = configValue;
        }

        public ConfigurationValues ConfigValue
        {
            get { return _configValue; }
        }

        [DataMember]
        public string Version { get; set; }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
