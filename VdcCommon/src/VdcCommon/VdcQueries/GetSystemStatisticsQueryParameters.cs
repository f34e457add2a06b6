/*
 * Query parameters holding a single serialized Int32 Max, with the registerable return type
 * reported as UNDEFINED for every query type.
 */
using System.Runtime.Serialization;
using System;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetSystemStatisticsQueryParameters : VdcQueryParametersBase
    {
        [DataMember]
        public Int32 Max { get; protected set; }
        
        public GetSystemStatisticsQueryParameters(Int32 max)
        {
            Max = max;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
