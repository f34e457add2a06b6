/*
 * Changes an existing network on a host. The parameters become positional arguments plus an
 * XML-RPC struct of options, which are sent in one editNetwork call, and then the returned status
 * is checked. Unlike the add command, static or DHCP is chosen by whether an address is given, and
 * a connectivity check can be requested.
 */
using System;
using CookComputing.XmlRpc;
using VdsBroker;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class EditNetworkVDSCommand : VdsBrokerCommand
    {
        internal EditNetworkVDSCommand(NetworkVdsmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Cast from the base Parameters on each access; the constructor accepts only this
        /// parameter type.
        /// </summary>
        NetworkVdsmVDSCommandParameters NetworkParameters
        {
            get { return Parameters as NetworkVdsmVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The network is renamed from oldNetwork to networkName. Null values are sent as
            // empty.
            string networkName = NetworkParameters.NetworkName == null ? String.Empty : NetworkParameters.NetworkName;
            string oldNetwork = NetworkParameters.OldNetworkName == null ? String.Empty : NetworkParameters.OldNetworkName;
            // A VLAN id with no value is sent as an empty string; otherwise its number is sent as
            // text, so 100 gives "100".
            string vlanId = NetworkParameters.VlanId.HasValue ? NetworkParameters.VlanId.ToString() : String.Empty;
            string bondName = NetworkParameters.BondName == null ? String.Empty : NetworkParameters.BondName;
            string[] nics = NetworkParameters.Nics == null ? new string[0] : NetworkParameters.Nics;

            XmlRpcStruct networkInfo = new XmlRpcStruct();
            // An address means static settings, with mask and gateway sent only if set. No address
            // means DHCP.
            if (!String.IsNullOrEmpty(NetworkParameters.InetAddr))
            {
                networkInfo[VdsProperties.ipaddr] = NetworkParameters.InetAddr;
                if (!String.IsNullOrEmpty(NetworkParameters.NetworkMask))
                    networkInfo[VdsProperties.netmask] = NetworkParameters.NetworkMask;
                if (!String.IsNullOrEmpty(NetworkParameters.Gateway))
                    networkInfo[VdsProperties.gateway] = NetworkParameters.Gateway;
            }
            else
                networkInfo[VdsProperties.bootproto] = VdsProperties.dhcp;

            if (!String.IsNullOrEmpty(NetworkParameters.BondingOptions))
                networkInfo[VdsProperties.bonding_opts] = NetworkParameters.BondingOptions;

            // STP is always sent, as "yes" or "no", whatever the boot protocol.
            networkInfo[VdsProperties.stp] = NetworkParameters.Stp ? "yes" : "no";

            // The connectivity check and its timeout are sent only when asked for; otherwise
            // neither key is present.
            if (NetworkParameters.CheckConnectivity)
            {
                networkInfo[VdsProperties.connectivityCheck] = "true";
                networkInfo[VdsProperties.connectivityTimeout] = NetworkParameters.ConnectionTimeout.ToString();
            }

            // The old name comes first and the new one second; the status is stored in the status
            // field for ProceedProxyReturnValue to check.
            status = Broker.editNetwork(oldNetwork, networkName, vlanId, bondName, nics, networkInfo);
            ProceedProxyReturnValue();
        }
    }
}
