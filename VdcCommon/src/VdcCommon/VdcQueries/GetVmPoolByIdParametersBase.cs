/*
 * Shares one pool id, fixed at construction, among three query parameter types. They differ only
 * in the return data type they report: the by-id query reports IQUERYABLE, and the pool-map and
 * free-VMs queries report UNDEFINED. Each answers the same whatever query type is passed.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Has no override of GetReturnedDataTypeByVdcQueryType, so it keeps the behaviour it inherits
    /// from VdcQueryParametersBase.
    /// </summary>
    [DataContract]
    public class GetVmPoolByIdParametersBase : VdcQueryParametersBase
    {
        public GetVmPoolByIdParametersBase(int poolId)
        {
            _poolId = poolId;
        }

        [DataMember]
        private readonly int _poolId;
        public int PoolId => _poolId;
    }

    [DataContract]
    public class GetVmPoolByIdParameters : GetVmPoolByIdParametersBase
    {
        public GetVmPoolByIdParameters(int poolId)
            : base(poolId)
        {
        }

        /// <summary>
        /// This is the only override in this group that reports IQUERYABLE instead of UNDEFINED.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }

    [DataContract]
    public class GetVmPoolsMapByVmPoolIdParameters : GetVmPoolByIdParametersBase
    {
        public GetVmPoolsMapByVmPoolIdParameters(int poolId)
            : base(poolId)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class HasFreeVmsInPoolParameters : GetVmPoolByIdParametersBase
    {
        public HasFreeVmsInPoolParameters(int poolId)
            : base(poolId)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

}
