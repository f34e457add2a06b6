using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Changes the network on a host's interfaces (a bond is given by its slave interfaces).
    /// </summary>
    [DataContract]
    public class UpdateNetworkToVdsParameters : AttachNetworkToVdsParameters
    {
        [DataMember]
        private readonly List<Interface> _interfaces;

        public UpdateNetworkToVdsParameters(int vdsId, network network, List<Interface> interfaces)
            : base(vdsId, network, null)
        {
            _interfaces = interfaces;
        }

        public List<Interface> Interfaces
        {
            get { return _interfaces; }
        }

        /// <summary>
        /// The interfaces form a bond (BondName).
        /// </summary>
        [DataMember]
        public bool IsBond { get; set; }
    }
}
