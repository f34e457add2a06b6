/*
 * Removes a network from a host, identified by its name, VLAN, bond and NIC list, with one
 * delNetwork call followed by a check of the returned status.
 */
using System;
using CookComputing.XmlRpc;
using VdsBroker;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class RemoveNetworkVDSCommand : VdsBrokerCommand
    {
        internal RemoveNetworkVDSCommand(NetworkVdsmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        NetworkVdsmVDSCommandParameters NetworkParameters
        {
            get { return Parameters as NetworkVdsmVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // Null values become empty values, in the same way as in AddNetworkVDSCommand.
            string networkName = NetworkParameters.NetworkName == null ? String.Empty : NetworkParameters.NetworkName;
            // A missing VLAN id is sent as an empty string rather than left out, because the call
            // takes its arguments by position.
            string vlanId = NetworkParameters.VlanId.HasValue ? NetworkParameters.VlanId.ToString() : String.Empty;
            string bondName = NetworkParameters.BondName == null ? String.Empty : NetworkParameters.BondName;
            string[] nics = NetworkParameters.Nics == null ? new string[0] : NetworkParameters.Nics;

            XmlRpcStruct networkInfo = new XmlRpcStruct();

            // Only name, VLAN, bond and NICs identify the network to remove.
            status = Broker.delNetwork(networkName, vlanId, bondName, nics);
            // Checks the status set by delNetwork, so it must follow that call.
            ProceedProxyReturnValue();
        }
    }
}
