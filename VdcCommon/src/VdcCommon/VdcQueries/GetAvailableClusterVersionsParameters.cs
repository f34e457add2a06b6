using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The versions a cluster may move to; all versions when VdsGroupId is null.
    /// </summary>
    [DataContract]
    public class GetAvailableClusterVersionsParameters : VdcQueryParametersBase
    {
        public GetAvailableClusterVersionsParameters()
        {
        }

        [DataMember]
        public Nullable<int> VdsGroupId { get; set; }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
