/*
 * Adds a network on a host by sending its name, VLAN, bond, NIC list and a settings struct to the
 * broker's addNetwork call, then checks the returned status. The class is marked Transactive, and
 * Rollback undoes the add by calling delNetwork with the same name, VLAN, bond and NIC values.
 * Both paths turn null parameters into empty strings or an empty array, so the broker never
 * receives a null argument.
 */
using System;
using CookComputing.XmlRpc;
using VdsBroker;
using VdcCommon.VDSCommands;
using System.Transactions;
using VdcDAL;

namespace VdsBroker
{
    [Transactive]
    internal class AddNetworkVDSCommand : VdsBrokerCommand
    {
        internal AddNetworkVDSCommand(NetworkVdsmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Cast of the base Parameters; the constructor only accepts
        /// NetworkVdsmVDSCommandParameters, so this cast is expected to succeed.
        /// </summary>
        NetworkVdsmVDSCommandParameters NetworkParameters
        {
            get { return Parameters as NetworkVdsmVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            string networkName = NetworkParameters.NetworkName == null ? String.Empty : NetworkParameters.NetworkName;
            // A missing VLAN becomes an empty string; VlanId 100 becomes "100".
            string vlanId = NetworkParameters.VlanId.HasValue ? NetworkParameters.VlanId.ToString() : String.Empty;
            string bondName = NetworkParameters.BondName == null ? String.Empty : NetworkParameters.BondName;
            string[] nics = NetworkParameters.Nics == null ? new string[0] : NetworkParameters.Nics;

            XmlRpcStruct networkInfo = new XmlRpcStruct();
            // Dhcp sends only bootproto; StaticIp sends just the address, mask and gateway that
            // are non-empty; any other protocol sends no addressing keys at all.
            switch (NetworkParameters.BootProtocol)
            {
                case NetworkBootProtocol.Dhcp:
                    networkInfo[VdsProperties.bootproto] = VdsProperties.dhcp;
                    break;
                case NetworkBootProtocol.StaticIp:
                    if (!String.IsNullOrEmpty(NetworkParameters.InetAddr))
                        networkInfo[VdsProperties.ipaddr] = NetworkParameters.InetAddr;
                    if (!String.IsNullOrEmpty(NetworkParameters.NetworkMask))
                        networkInfo[VdsProperties.netmask] = NetworkParameters.NetworkMask;
                    if (!String.IsNullOrEmpty(NetworkParameters.Gateway))
                        networkInfo[VdsProperties.gateway] = NetworkParameters.Gateway;
                    break;
            }
            // stp is always sent, as the literal "yes" or "no".
            networkInfo[VdsProperties.stp] = NetworkParameters.Stp ? "yes" : "no";
            if (!String.IsNullOrEmpty(NetworkParameters.BondingOptions))
                networkInfo[VdsProperties.bonding_opts] = NetworkParameters.BondingOptions;


            // The broker status is stored in the inherited status field, and
            // ProceedProxyReturnValue then acts on it.
            status = Broker.addNetwork(networkName, vlanId, bondName, nics, networkInfo);
            ProceedProxyReturnValue();
        }

        /// <summary>
        /// Called through System.Transactions when the enclosing transaction rolls back; it deletes
        /// the network that Execute added, using the same null-to-empty conversions so both calls
        /// match.
        /// </summary>
        public override void Rollback(Enlistment enlistment)
        {
            try
            {
                string networkName = NetworkParameters.NetworkName == null ? String.Empty : NetworkParameters.NetworkName;
                string vlanId = NetworkParameters.VlanId.HasValue ? NetworkParameters.VlanId.ToString() : String.Empty;
                string bondName = NetworkParameters.BondName == null ? String.Empty : NetworkParameters.BondName;
                string[] nics = NetworkParameters.Nics == null ? new string[0] : NetworkParameters.Nics;

                XmlRpcStruct networkInfo = new XmlRpcStruct();
                networkInfo[VdsProperties.force] = "true";

                status = Broker.delNetwork(networkName, vlanId, bondName, nics);
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so a failed delete does not abort the
                // rest of the rollback.
                VdcUtils.QLogger.Instance.Error("Exception in Rollback ExecuteVdsBrokerCommand", e);
            }
        }
    }
}
