/*
 * Query parameters holding one client IP string, set at construction and serialized through the
 * readonly private field.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetPowerClientByClientInfoParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _clientIp;

        public GetPowerClientByClientInfoParameters(string clientIp)
        {
            _clientIp = clientIp;
        }

        public string ClientIp { get { return _clientIp; } }
        /// <summary>
        /// The result type is IQUERYABLE for every queryType, because the argument is not
        /// inspected.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
