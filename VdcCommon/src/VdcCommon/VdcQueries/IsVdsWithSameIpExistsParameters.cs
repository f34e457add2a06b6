/*
 * Carries one IP address string for a query and reports UNDEFINED as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVdsWithSameIpExistsParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly String _ipAddress;
        public IsVdsWithSameIpExistsParameters(String ipAddress)
        {
            // The address is stored as a plain string and is not parsed or checked.
            _ipAddress = ipAddress;
        }

        public String IpAddress
        {
            get { return _ipAddress; }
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
