/*
 * Carries one integer host id for a query, which is serialized through a readonly field.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsMessagesParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _vdsId;
        public GetVdsMessagesParameters(int vdsId)
        {
            _vdsId = vdsId;
        }

        public int VdsId
        {
            get { return _vdsId; }
        }
    }
}
