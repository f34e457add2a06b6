using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using Microsoft.Win32;
using System.ServiceModel;
using VdcDAL.DbBroker;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;


namespace VdcBLL
{
    /// <summary>
    /// Remove Host Interface Command.
    /// Underlying command for Remove Network To Host Interface operation.
    /// Part of Networking BE implementation.
    /// </summary>
    internal class DetachNetworkFromVdsInterfaceCommand : VdsNetworkCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetachNetworkFromVdsInterfaceCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// use VdsHandler instead.
        /// </summary>
        /// <param name="paramenters">The parameters which should be received from request
        /// resource.</param>
        internal DetachNetworkFromVdsInterfaceCommand(AttachNetworkToVdsParameters paramenters)
            : base(paramenters)
        {

        }

        /// <summary>
        /// Gets the cast parameters object.
        /// </summary>
        /// <value>The add interface parameters.</value>
        public AttachNetworkToVdsParameters AttachNetworkToVdsParameters
        {
            // Null when the command was built with a different parameter type.
            get { return Parameters as AttachNetworkToVdsParameters; }
        }

        /// <summary>
        /// The actual code implementation for executing the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            string bondName = null;

            List<string> nics = new List<string>();
            // Default case: a single NIC sent without its VLAN suffix.
            nics.Add(NetworkUtils.StripVlan(NetworkParameters.Interface.name));

            int? vlanId = NetworkUtils.GetVlanId(NetworkParameters.Interface.name);
            // && binds tighter than ||: this is true for a name starting with "bond" that contains
            // a dot, or for an interface flagged as a bond.
            bool isBond = NetworkParameters.Interface.name.StartsWith("bond") &&
                NetworkParameters.Interface.name.Contains('.') ||
                NetworkParameters.Interface.is_bond.HasValue &&
                NetworkParameters.Interface.is_bond.Value;
            if (isBond)
            {
                // For a bond the single entry is replaced by all of its slave NICs.
                nics.Clear();
                bondName = NetworkUtils.StripVlan(NetworkParameters.Interface.name);
                List<VdcDAL.Interface> ifaces = DbFacade.Instance.getInterfacesByVdsId(AttachNetworkToVdsParameters.VdsId);
                foreach (VdcDAL.Interface iface in ifaces)
                {
                    // Slaves are matched by the bond name without VLAN, for example bond0 for
                    // bond0.10.
                    if (iface.bond_name == bondName)
                    {
                        nics.Add(NetworkUtils.StripVlan(iface.name));
                    }
                }
            }
            NetworkVdsmVDSCommandParameters vdsmParameters = new NetworkVdsmVDSCommandParameters(NetworkParameters.VdsId,
                NetworkParameters.Network.name,
                vlanId,
                bondName,
                nics.ToArray(),
                NetworkParameters.Network.addr,
                NetworkParameters.Network.subnet,
                NetworkParameters.Network.gateway,
                NetworkParameters.Network.stp,
                NetworkParameters.BondingOptions,
                NetworkParameters.BootProtocol);

            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand
                  (VDSCommandType.RemoveNetwork, vdsmParameters);

            if (retVal.Succeeded)
            {
                // Get capabilities from hosts to mark the network as down  
                retVal = Backend.Instance.ResourceManager.RunVdsCommand
                    (VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(AttachNetworkToVdsParameters.VdsId));
                if (retVal.Succeeded)
                {
                    Succeeded = true;
                }
                // No need to handle connectivity at this stage.
            }
        }

        /// <summary>
        /// Determines whether the current action could run.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this action can run; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanDoAction()
        {
            //Verify that the network is on the current host.
            List<VdcDAL.Interface> interfaces =
                DbFacade.Instance.getInterfacesByVdsId(NetworkParameters.VdsId);

            // Looks up by the exact requested name, VLAN suffix included.
            VdcDAL.Interface retVal = interfaces.FirstOrDefault(i => i.name == NetworkParameters.Interface.name);
            if (retVal == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__INTERFACE.ToString());
                return false;
            }

            // The interface as stored on the host must have a network; a bond gets its own
            // message.
            if (string.IsNullOrEmpty(retVal.network_name))
            {
                if (retVal.is_bond.HasValue)
                {
                    if (retVal.is_bond.Value)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_DETACH_NETWORK_NOT_ATTACHED_TO_BOND.ToString());
                    }
                    else
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_WITHOUT_NETWORK_ATTACHED.ToString());
                    }
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_WITHOUT_NETWORK_ATTACHED.ToString());
                }
                return false;
            }

            // Compares the network named on the interface in the request, not the one stored on
            // the host.
            if (NetworkParameters.Interface.network_name != NetworkParameters.Network.name)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_WITHOUT_NETWORK_ATTACHED.ToString());
                return false;
            }

            // If this is default operational network, then do not allow to remove it
            // Do not allow to remove network from hosts, if this is defualt cluster network
            VDS host = DbFacade.Instance.GetVdsByVdsId(AttachNetworkToVdsParameters.VdsId);
            // Only Up or Maintenance hosts are protected; on other statuses the network can be
            // detached.
            if (host.status == VDSStatus.Up || host.status == VDSStatus.Maintenance)
            {
                // An operational network that also belongs to the host's cluster cannot be
                // removed.
                if (NetworkParameters.Network.Status == NetworkStatus.Operational)
                {
                    List<network> networks = DbFacade.Instance.getNetworksByClusterId(host.vds_group_id);
                    network net = networks.FirstOrDefault(n => n.name == NetworkParameters.Network.name);
                    if (net != null)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_DEFAULT_CLUSTER_NETWORK2.ToString());
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the audit log type for the action run status
        /// </summary>
        /// <value></value>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.NETWORK_DETACH_NETWORK_FROM_VDS : AuditLogType.NETWORK_DETACH_NETWORK_FROM_VDS_FAILED;
            }
        }
    }
}
