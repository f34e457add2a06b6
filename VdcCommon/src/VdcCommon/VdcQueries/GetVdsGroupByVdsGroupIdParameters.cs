/*
 * Carries one integer group id for a query and reports IQUERYABLE as the data type it returns.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsGroupByVdsGroupIdParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The serializer writes this readonly field, and VdsGroupId only exposes it.
        /// </summary>
        [DataMember]
        private readonly int _vdsGroupId;
        public GetVdsGroupByVdsGroupIdParameters(int vdsGroupId)
        {
            _vdsGroupId = vdsGroupId;
        }

        public int VdsGroupId
        {
            get { return _vdsGroupId; }            
        }
        /// <summary>
        /// queryType is ignored, and every query type gets IQUERYABLE.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
