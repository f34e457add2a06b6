/*
 * Query parameters that carry a single custom-action id, fixed at construction.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetCustomActionParameters : VdcQueryParametersBase
    {
        public GetCustomActionParameters(int id)
        {
            _id = id;
        }

        [DataMember]
        private readonly int _id;

        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Reports UNDEFINED whatever query type is passed in, unlike GetVmPoolByIdParameters,
        /// which reports IQUERYABLE.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
