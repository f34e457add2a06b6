/*
 * Carries a VM Guid for queries and tells callers what shape of result each query type returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVmByVmIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;

        public GetVmByVmIdParameters(Guid id)
        {
            _id = id;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // Only two query types are recognized, one yielding a single queryable item and the
            // interfaces query a list of them; every other type, including any added later, falls
            // through to UNDEFINED.
            switch (queryType)
            {
                case VdcQueryType.GetVmByVmId:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
                case VdcQueryType.GetVmInterfacesByVmId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }
    }
}
