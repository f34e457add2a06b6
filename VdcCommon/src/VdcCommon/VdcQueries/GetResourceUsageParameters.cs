/*
 * Holds a resource name for a query that reports no registrable return type, and defines a query
 * return value that adds a list of messages.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetResourceUsageParameters: VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _resourceName;
        public GetResourceUsageParameters(string resourceName)
        {
            _resourceName = resourceName;
        }
        public string ResourceName
        {
            get { return _resourceName; }
        }

        /// <summary>
        /// Gives UNDEFINED for every query type, whatever is passed in.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class LicenseReturnValue : VdcQueryReturnValue
    {
        [DataMember]
        private System.Collections.Generic.List<string> _messages;

        public System.Collections.Generic.List<string> Messages
        {
            // The getter returns null until a list is assigned; the setter stores the caller's
            // list itself rather than a copy.
            get { return _messages; }
            set { _messages = value; }
        }
    }
}
