/*
 * Carries one integer id for a query and reports IQUERYABLE as the data type it returns.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsGroupByIdParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The field and property are named VdsId, and the value is serialized through this
        /// readonly field.
        /// </summary>
        [DataMember]
        private readonly int _vdsId;
        public GetVdsGroupByIdParameters(int vdsId)
        {
            _vdsId = vdsId;
        }

        public int VdsId
        {
            get { return _vdsId; }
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
