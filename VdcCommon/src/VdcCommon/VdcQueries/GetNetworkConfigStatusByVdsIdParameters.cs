/*
 * Carries one integer host id for a network-configuration-status query. The id is set once at
 * construction and serialized through its private readonly field.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetNetworkConfigStatusByVdsIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _vdsId;

        public GetNetworkConfigStatusByVdsIdParameters(int vdsId)
        {
            _vdsId = vdsId;
        }

        public int VdsId { get { return _vdsId; } }

        /// <summary>
        /// Reports IQUERYABLE for every query type, because queryType is never read.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
