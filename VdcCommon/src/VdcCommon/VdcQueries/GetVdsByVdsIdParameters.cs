/*
 * Carries an integer host id for a query and picks the returned data type from the query type.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsByVdsIdParameters : VdcQueryParametersBase 
    {
        [DataMember]
        private readonly int _vdsId;
        public GetVdsByVdsIdParameters(int vdsId)
        {
            _vdsId = vdsId;
        }

        public int VdsId
        {
            get { return _vdsId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // Only GetVdsInterfacesByVdsId gets LIST_IQUERYABLE. Any other query type falls to the
            // default branch and gets IQUERYABLE, so adding a list-returning query here needs its
            // own case.
            switch (queryType)
            {
                case VdcQueryType.GetVdsInterfacesByVdsId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
            }
        }
    }
}
