/*
 * Carries a host id and an interface object for a query, which are serialized through readonly
 * fields.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllChildVlanInterfacesQueryParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _vdsId;

        /// <summary>
        /// The interface object is stored by reference and is not checked for null.
        /// </summary>
        [DataMember]
        private readonly Interface _interface;

        public GetAllChildVlanInterfacesQueryParameters(int vdsId, Interface iface)
        {
            _vdsId = vdsId;
            _interface = iface;
        }

        /// <summary>
        /// Both accessors are read-only, so the values are fixed once the object is built.
        /// </summary>
        public int VdsId { get { return _vdsId; } }

        public Interface Interface { get { return _interface; } }
    }
}
