using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Attaches (or detaches) a network to a network interface of a host, with the address
    /// settings of the interface on that network.
    /// </summary>
    [DataContract]
    public class AttachNetworkToVdsParameters : VdsActionParameters
    {
        /// <summary>
        /// These readonly fields are data members, so the serializer fills them without running the
        /// constructor.
        /// </summary>
        [DataMember]
        private readonly network _network;

        [DataMember]
        private readonly Interface _interface;

        public AttachNetworkToVdsParameters(int vdsId, network network, Interface iface)
            : base(vdsId)
        {
            _network = network;
            _interface = iface;
        }

        public network Network
        {
            get { return _network; }
        }

        public Interface Interface
        {
            get { return _interface; }
        }

        /// <summary>
        /// Only the network and interface are fixed at construction. The settings below are set
        /// afterwards through public setters. Until then they hold null, false or the enum default.
        /// </summary>
        [DataMember]
        public string OldNetworkName { get; set; }

        [DataMember]
        public bool CheckConnectivity { get; set; }

        [DataMember]
        public NetworkBootProtocol BootProtocol { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Subnet { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public string BondingOptions { get; set; }

        [DataMember]
        public string BondName { get; set; }
    }
}
