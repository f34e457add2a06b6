using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Bonds the given interfaces (Nics) of a host under one bond name, carrying a network.
    /// </summary>
    [DataContract]
    public class AddBondParameters : RemoveBondParameters
    {
        /// <summary>
        /// These readonly fields are data members, so on deserialization the serializer fills them
        /// without running the constructor.
        /// </summary>
        [DataMember]
        private readonly network _network;

        [DataMember]
        private readonly string[] _nics;

        public AddBondParameters(int vdsId, string bondName, network network, string[] nics)
            : base(vdsId, bondName)
        {
            _network = network;
            _nics = nics;
        }

        public network Network
        {
            get { return _network; }
        }

        public string[] Nics
        {
            // A null array reads as empty, whether it was passed in or missing from a message.
            // Each such read makes a new empty array. Otherwise the caller gets the stored array
            // itself.
            get { return _nics ?? new string[0]; }
        }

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
    }
}
