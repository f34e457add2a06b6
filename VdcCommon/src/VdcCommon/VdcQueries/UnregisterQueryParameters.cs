/*
 * Carries only a query ID Guid, set in the constructor and serialized as a data member. The
 * return-type override answers UNDEFINED for every query type.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class UnregisterQueryParameters : VdcQueryParametersBase
    {
        [DataMember]
        public Guid QueryID { get; protected set; }
        
        public UnregisterQueryParameters(Guid queryID)
        {
            QueryID = queryID;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
