using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Adds, edits or removes a network on a host: bridge name, VLAN, bond and its nics, address settings. OldNetworkName, CheckConnectivity, ConnectionTimeout and HostAddr serve an edit.
    /// </summary>
    [DataContract]
    public class NetworkVdsmVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// OldNetworkName, CheckConnectivity, ConnectionTimeout and HostAddr are not set here;
        /// until assigned they stay null, false, 0 and null. nics is stored by reference, not
        /// copied.
        /// </summary>
        public NetworkVdsmVDSCommandParameters(int vdsId, string networkName, Nullable<int> vlanId, string bondName, string[] nics, string inetAddr, string networkMask, string gateway, bool stp, string bondingOptions, NetworkBootProtocol bootProtocol)
            : base(vdsId)
        {
            NetworkName = networkName;
            VlanId = vlanId;
            BondName = bondName;
            Nics = nics;
            InetAddr = inetAddr;
            NetworkMask = networkMask;
            Gateway = gateway;
            Stp = stp;
            BondingOptions = bondingOptions;
            BootProtocol = bootProtocol;
        }

        [DataMember]
        public string NetworkName { get; private set; }

        /// <summary>
        /// Null carries no VLAN id and stays distinct from 0.
        /// </summary>
        [DataMember]
        public Nullable<int> VlanId { get; private set; }

        [DataMember]
        public string BondName { get; private set; }

        [DataMember]
        public string[] Nics { get; private set; }

        [DataMember]
        public string InetAddr { get; private set; }

        [DataMember]
        public string NetworkMask { get; private set; }

        [DataMember]
        public string Gateway { get; private set; }

        [DataMember]
        public bool Stp { get; private set; }

        [DataMember]
        public string BondingOptions { get; private set; }

        [DataMember]
        public NetworkBootProtocol BootProtocol { get; private set; }

        /// <summary>
        /// These four setters are public, unlike the rest, so they can be filled in after
        /// construction.
        /// </summary>
        [DataMember]
        public string OldNetworkName { get; set; }

        [DataMember]
        public bool CheckConnectivity { get; set; }

        [DataMember]
        public int ConnectionTimeout { get; set; }

        [DataMember]
        public string HostAddr { get; set; }
    }
}
