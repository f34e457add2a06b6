/*
 * Carries one VDSType value for a query, which is serialized through a readonly field.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsByTypeParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly VDSType _vdsType;
        public GetVdsByTypeParameters(VDSType vdsType)
        {
            // This value is fixed at construction and cannot be changed later.
            _vdsType = vdsType;
        }
        public VDSType VdsType
        {
            get { return _vdsType; }
        }

    }
}
