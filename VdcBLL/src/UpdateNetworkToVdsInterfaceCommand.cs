using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcBLL;
using VdcCommon.VdcQueries;
using System.ServiceModel;
using System.Management.Automation;

using System.Threading;
using System.Net;

namespace VdcBLL
{
    /// <summary>
    /// Underlying command for Update Network to Vds Interface operation.
    /// The command is responsible for creating or modifying the network on specific Host (VDS).
    /// Part of Networking BE implementation.
    /// </summary>
    internal class UpdateNetworkToVdsInterfaceCommand : VdsNetworkCommand
    {
        /// <summary>
        /// Host interfaces loaded in CanDoAction; ExecuteCommand reads them to find bond slaves, so
        /// CanDoAction must run first.
        /// </summary>
        List<Interface> _interfaces;
        /// <summary>
        /// Set by the worker that runs EditNetwork; stays null if that call throws, which makes the
        /// command fail.
        /// </summary>
        volatile VDSReturnValue _retVal;
        volatile bool _editNetworkDone;
        /// <summary>
        /// Set by the worker whether EditNetwork succeeded or threw, so PollVds can stop waiting.
        /// </summary>
        volatile bool _editNetworkThreadFinish;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateNetworkToVdsInterfaceCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// use VdsHandler instead.
        /// </summary>
        /// <param name="parameters">The parameters which should be received from request
        /// resource.</param>
        internal UpdateNetworkToVdsInterfaceCommand(UpdateNetworkToVdsParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Gets the cast parameters object.
        /// </summary>
        /// <value>The add interface parameters.</value>
        public UpdateNetworkToVdsParameters UpdateNetworkToVdsParameters
        {
            get { return Parameters as UpdateNetworkToVdsParameters; }
        }

        /// <summary>
        /// The actual code implementation for executing the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            string ipAddress = NetworkParameters.Address;
            // An empty subnet in the request falls back to the network's own subnet, while an
            // empty gateway becomes an empty string.
            string ipSubnet = string.IsNullOrEmpty(NetworkParameters.Subnet) ?
                NetworkParameters.Network.subnet : NetworkParameters.Subnet;
            string ipGateway = string.IsNullOrEmpty(NetworkParameters.Gateway) ? 
                string.Empty : NetworkParameters.Gateway;
            List<string> nics = new List<string>();

            foreach (Interface iface in UpdateNetworkToVdsParameters.Interfaces)
            {
                // A bond, or a VLAN on top of a bond, is sent as its bond name plus all slave NICs
                // instead of its own name.
                if ((iface.is_bond.HasValue && iface.is_bond.Value) || NetworkUtils.IsBondVlan(_interfaces, iface))
                {
                    // With several bond entries in the list, the last one processed wins as
                    // BondName.
                    UpdateNetworkToVdsParameters.BondName = NetworkUtils.StripVlan(iface.name);

                    // This is bond, add all the nics
                    foreach (Interface nic in _interfaces)
                    {
                        // Slaves are matched by the bond name without its VLAN suffix, so a VLAN
                        // on a bond still finds the bond's NICs.
                        if (nic.bond_name == NetworkUtils.StripVlan(iface.name))
                        {
                            nics.Add(NetworkUtils.StripVlan(nic.name));
                        }
                    }
                    continue;
                }

                // A plain NIC is sent without its VLAN suffix; the VLAN id goes separately from
                // the network.
                nics.Add(NetworkUtils.StripVlan(iface.name));
            }

            
            NetworkVdsmVDSCommandParameters vdsmParameters = new NetworkVdsmVDSCommandParameters(NetworkParameters.VdsId,
                NetworkParameters.Network.name,
                UpdateNetworkToVdsParameters.Network.vlan_id,
                UpdateNetworkToVdsParameters.BondName,
                nics.ToArray(),
                ipAddress,
                ipSubnet,
                ipGateway,
                NetworkParameters.Network.stp,
                NetworkParameters.BondingOptions,
                NetworkParameters.BootProtocol);

            // Carrying the old name lets the agent replace the existing network instead of adding
            // a second one.
            vdsmParameters.OldNetworkName = NetworkParameters.OldNetworkName;
            // Each command will have a timeout of 120 seconds.
            vdsmParameters.ConnectionTimeout = 120; 
            vdsmParameters.CheckConnectivity = NetworkParameters.CheckConnectivity;

            // The first address of this machine is sent to the agent; if DNS returns none,
            // HostAddr is left unset.
            IPAddress[] ips = System.Net.Dns.GetHostAddresses(System.Environment.MachineName);
            if (ips != null && ips.Length > 0)
            {
                vdsmParameters.HostAddr = ips[0].ToString();
            }

            //We have to poll the vds due to the fact that setupnetworks kills the vds.
            //Failure to reconnect will fail the command and rollback.
            //Run setupNetworks in new thread:
            if (NetworkParameters.CheckConnectivity)
            {
                // EditNetwork runs on a pool thread while this thread keeps calling the host,
                // because the host connection can drop during the change.
                ThreadPool.QueueUserWorkItem(new WaitCallback(EditNetworkThread), vdsmParameters);
                PollVds(this.UpdateNetworkToVdsParameters.VdsId);
            }
            else
            {
                // Without a connectivity check the call runs on this thread, so _retVal is set
                // before the check below.
                EditNetworkThread(vdsmParameters);
            }
            

            // Success needs both a return value and a completed call; a thrown EditNetwork leaves
            // the command failed.
            if (_retVal != null && _editNetworkDone)
            {
                // _retVal is replaced here, so Succeeded reflects the capability refresh, not the
                // EditNetwork result.
                _retVal = Backend.Instance.ResourceManager.RunVdsCommand
                   (VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(UpdateNetworkToVdsParameters.VdsId));
                if (_retVal.Succeeded)
                {
                    // Set the network status on the cluster
                    int vdsGroupId = DbFacade.Instance.GetVdsByVdsId(this.UpdateNetworkToVdsParameters.VdsId).vds_group_id;
                    // Cluster network status is updated only after the refreshed capabilities are
                    // stored.
                    AttachNetworkToVdsGroupCommand.SetNetworkStatus(vdsGroupId, NetworkParameters.Network);
                    Succeeded = true;
                }
            }
           
        }

        private void EditNetworkThread(object data)
        {
            NetworkVdsmVDSCommandParameters vdsmParameters = (NetworkVdsmVDSCommandParameters)data;
            // Any exception is swallowed; failure is signalled only by _retVal staying null and
            // _editNetworkDone staying false.
            try
            {
                _retVal = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.EditNetwork, vdsmParameters);
                _editNetworkDone = true;
            }
            catch 
            {
            }

            _editNetworkThreadFinish = true;

        }
        protected void PollVds(int vdsId)
        {
            // Refresh calls continue until the worker finishes, so its results are set on return.
            // The flags are volatile fields shared with the pool thread.
            while (!_editNetworkThreadFinish)
            {
                try
                {
                    Backend.Instance.ResourceManager.RunVdsCommand
                        (VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(vdsId));
                }
                catch { }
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
           
            Interface retVal;
            // Stored in a field for ExecuteCommand, so this must run first.
            _interfaces = DbFacade.Instance.getInterfacesByVdsId(UpdateNetworkToVdsParameters.VdsId);
            foreach (Interface iface in UpdateNetworkToVdsParameters.Interfaces)
            {
               
                // Names are compared exactly, so a VLAN interface must be given with its suffix.
                retVal = _interfaces.FirstOrDefault(x => x.name == iface.name);
                if (retVal == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__INTERFACE.ToString());
                    return false;
                }
            }

            if (string.IsNullOrEmpty(UpdateNetworkToVdsParameters.OldNetworkName))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NETWORK_NOT_EXIST.ToString());
                return false;
            }

            VDS host = DbFacade.Instance.GetVdsByVdsId(UpdateNetworkToVdsParameters.VdsId);

            // A non-operational host may already hold the new network name, so the duplicate check
            // is skipped for it.
            if (host.status != VDSStatus.NonOperational)
            {
                // Check if network already on that host
                Interface networkOnHost = _interfaces.FirstOrDefault(i => i.network_name == UpdateNetworkToVdsParameters.Network.name);
                if (networkOnHost != null &&
                    UpdateNetworkToVdsParameters.Network.name != UpdateNetworkToVdsParameters.OldNetworkName)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.HOST_ALREADY_HAS_NETWORK.ToString());
                    return false;
                }
            }

            Interface networkOnHostOld = _interfaces.FirstOrDefault(i => i.network_name == UpdateNetworkToVdsParameters.OldNetworkName);
            if (networkOnHostOld == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_EDIT_NON_ATTACHED_NETWORK.ToString());
                return false;
            }

            // A bond needs at least two interfaces in the request; for example, one NIC fails
            // here.
            if (UpdateNetworkToVdsParameters.IsBond && UpdateNetworkToVdsParameters.Interfaces.Count < 2)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.BOND_REQUIRES_2_NICS.ToString());
                return false;
            }

            //Remove the telvatix network is not allowed.
            if (UpdateNetworkToVdsParameters.OldNetworkName == NetworkUtils.TelvatixNetwork &&
                UpdateNetworkToVdsParameters.Network.name != NetworkUtils.TelvatixNetwork)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_NOT_EDIT_TELVATIX_NETWORK.ToString());
                return false;
            }

            // Copied into the shared network parameters here because ExecuteCommand reads it from
            // there.
            NetworkParameters.CheckConnectivity = UpdateNetworkToVdsParameters.CheckConnectivity;
            // The connectivity check is allowed only when the target network is the management
            // network.
            if (UpdateNetworkToVdsParameters.CheckConnectivity &&
                UpdateNetworkToVdsParameters.Network.name != NetworkUtils.TelvatixNetwork)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.INTEFACE_CHECK_CONNECTIVITY_SUPPORTED_ONLY_FOR_TELVATIX.ToString());
                return false;
            }

            // Static addressing needs an address; DHCP or none may leave it empty.
            if (UpdateNetworkToVdsParameters.BootProtocol == NetworkBootProtocol.StaticIp
                && string.IsNullOrEmpty(UpdateNetworkToVdsParameters.Address))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_UPDATE_VDS_INTERFACE_ADDRESS_EMPTY.ToString());
                return false;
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
                return Succeeded ? AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS : AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS_FAILED;
            }
        }
   }
}
