/*
 * Carries one host name string for a query and reports UNDEFINED as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVdsWithSameHostExistParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly String _hostName;

        public IsVdsWithSameHostExistParameters(String hostName)
        {
            // The name is stored as given, with no null or empty check.
            _hostName = hostName;
        }

        public String HostName
        {
            get { return _hostName; }
        }

        /// <summary>
        /// queryType is ignored, and every query type gets UNDEFINED.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
