using System.Collections.Generic;
using VdcCommon.Interfaces;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcBLL;
using VdcCommon.VdcQueries;
using System.ServiceModel;
using System.Management.Automation;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Lets audit messages use the BondName property.
    /// </summary>
    [CustomLogField("BondName")]
    internal abstract class VdsBondCommand : VdsCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VdsBondCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// </summary>
        /// <param name="parameters">The parameters which should be received from request
        /// resource.</param>
        internal VdsBondCommand(RemoveBondParameters parameters)
            : base(parameters)
        {

        }
        /// <summary>
        /// Gets the cast parameters object.
        /// </summary>
        /// <value>The add interface parameters.</value>
        public RemoveBondParameters BondParameters
        {
            get { return Parameters as RemoveBondParameters; }
        }

        /// <summary>
        /// Null if the parameters are not RemoveBondParameters.
        /// </summary>
        public string BondName { get { return BondParameters.BondName; } }
    }
    /// <summary>
    /// Add bond interface
    /// Underlying command for Add Network To Host Interface operation.
    /// Part of Networking BE implementation.
    /// </summary>
    internal class AddBondCommand : VdsBondCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddBondCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// use VdsHandler instead.
        /// </summary>
        /// <param name="parameters">The parameters which should be received from request
        /// resource.</param>
        internal AddBondCommand(AddBondParameters parameters)
            : base(parameters)
        {
            // The Nics list is added to the audit text as a comma-separated Interfaces value.
            if (parameters.Nics != null)
                foreach (string nic in parameters.Nics)
            {
                AppendCustomValue("Interfaces", nic, ", ");
            }

        }

        /// <summary>
        /// Gets the cast parameters object.
        /// </summary>
        /// <value>The add interface parameters.</value>
        private AddBondParameters AddBondParameters
        {
            get { return Parameters as AddBondParameters; }
        }

        /// <summary>
        /// The actual code implementation for executing the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            
            string ipAddress = AddBondParameters.Address;
            // An empty subnet or gateway falls back to the network's own values.
            string ipSubnet = string.IsNullOrEmpty(AddBondParameters.Subnet) ?
                AddBondParameters.Network.subnet : AddBondParameters.Subnet;
            string ipGateway = string.IsNullOrEmpty(AddBondParameters.Gateway) ?
                AddBondParameters.Network.gateway : AddBondParameters.Gateway;
            
            NetworkVdsmVDSCommandParameters vdsmParameters = new NetworkVdsmVDSCommandParameters(AddBondParameters.VdsId,
                AddBondParameters.Network.name,
                AddBondParameters.Network.vlan_id,
                AddBondParameters.BondName,
                AddBondParameters.Nics,
                ipAddress,
                ipSubnet,
                ipGateway,
                AddBondParameters.Network.stp,
                AddBondParameters.BondingOptions,
                AddBondParameters.BootProtocol);

            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                            VDSCommandType.AddNetwork, vdsmParameters);
            // The bond is counted as added only if both the create and the capability refresh
            // succeed.
            if (retVal.Succeeded)
            {
                retVal = Backend.Instance.ResourceManager.RunVdsCommand
                   (VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(AddBondParameters.VdsId));
                if (retVal.Succeeded)
                {
                    // Cluster status is updated only after the refresh succeeds.
                    VdsStatic vdsStatic = DbFacade.Instance.GetVdsStaticById(AddBondParameters.VdsId);
                    // Set the network status on the cluster
                    AttachNetworkToVdsGroupCommand.SetNetworkStatus(vdsStatic.vds_group_id, AddBondParameters.Network);

                    Succeeded = true;
                }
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
            // Check bond contains at least 2 nics
            if (AddBondParameters.Nics.Length < 2)
            {
                // A null Nics array throws here, since no null check comes first.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.BOND_REQUIRES_2_NICS.ToString());
                return false;
            }

            // Network does not exists
            if (AddBondParameters.Network == null)
            {
                // This check comes after Nics is read but before any use of Network.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_EDIT_NON_ATTACHED_NETWORK.ToString());
                return false;
            }

            List<VdcDAL.Interface> interfaces = DbFacade.Instance.getInterfacesByVdsId(BondParameters.VdsId);

            // Verify that bond exists
            VdcDAL.Interface Iface = interfaces.FirstOrDefault(i => i.name == BondParameters.BondName);
            if (Iface == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_ADD_NONEXISTING_BOND.ToString());
                return false;
            }

            // Verify that nics exist and not attached to bond or network.
            foreach (string nic in AddBondParameters.Nics)
            {
                VdcDAL.Interface haveNic = interfaces.FirstOrDefault(i => i.name == nic);
                if (haveNic == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_ADD_NONEXISTING_BOND.ToString());
                    return false;
                }
                // A NIC already in a bond, or carrying a network, is rejected with the same slave
                // message.
                if (!string.IsNullOrEmpty(haveNic.bond_name))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.SLAVE_ALREADY_ATTACHED_TO_BOND.ToString());
                    return false;
                }
                if (!string.IsNullOrEmpty(haveNic.network_name))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.SLAVE_ALREADY_ATTACHED_TO_BOND.ToString());
                    return false;
                }
            }

            // Check if network already on that host
            Interface networkOnHost = interfaces.FirstOrDefault(n => n.network_name == AddBondParameters.Network.name);
            if (networkOnHost != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NETWORK_ALREADY_ATTACHED_TO_HOST.ToString());
                return false;
            }

            // Check if the cluster already have this network
            List<network> networks = DbFacade.Instance.getNetworksByClusterId(Vds.vds_group_id);
            network net = networks.FirstOrDefault(n => n.name == AddBondParameters.Network.name);

            if (net == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_ATTACH_NON_ATTACHED_NETWORK.ToString());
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
                return Succeeded ? AuditLogType.USER_ADD_BOND : AuditLogType.USER_ADD_BOND_FAILED;
            }
        }
   }

    /// <summary>
    /// Remove bond interface
    /// Underlying command for Remove Network To Host Interface operation.
    /// Part of Networking BE implementation.
    /// </summary>
    internal class RemoveBondCommand : VdsBondCommand
    {
        /// <summary>
        /// Filled in by CanDoAction, so ExecuteCommand must run after it.
        /// </summary>
        string _network;
        List<string> _interfaces;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBondCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// use VdsHandler instead.
        /// </summary>
        /// <param name="parameters">The parameters which should be received from request
        /// resource.</param>
        internal RemoveBondCommand(RemoveBondParameters parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// Gets the cast parameters object.
        /// </summary>
        /// <value>The add interface parameters.</value>
        private RemoveBondParameters RemoveBondParameters
        {
            get { return Parameters as RemoveBondParameters; }
        }

        /// <summary>
        /// The actual code implementation for executing the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            //Get vlanId
            VdcDAL.Interface bond = null;
            // This lookup repeats CanDoAction's check; if the bond has disappeared since, bond
            // stays null and bond.name throws.
            List<VdcDAL.Interface> ifaces = DbFacade.Instance.getInterfacesByVdsId(RemoveBondParameters.VdsId);
            foreach (VdcDAL.Interface iface in ifaces)
            {
                if (iface.name == RemoveBondParameters.BondName)
                {
                    bond = iface;
                    break;
                }
            }

            // The VLAN id is taken from the bond's name, and the bond name is sent without it.
            NetworkVdsmVDSCommandParameters vdsmParameters = new NetworkVdsmVDSCommandParameters(RemoveBondParameters.VdsId,
                _network,
                NetworkUtils.GetVlanId(bond.name),
                NetworkUtils.StripVlan(RemoveBondParameters.BondName),
                _interfaces.ToArray(),
                null,
                null,
                null,
                false,
                null,
                NetworkBootProtocol.None);

            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand
                  (VDSCommandType.RemoveNetwork, vdsmParameters);

            if (retVal.Succeeded)
            {
                retVal = Backend.Instance.ResourceManager.RunVdsCommand
                    (VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(RemoveBondParameters.VdsId));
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
            List<VdcDAL.Interface> interfaces =
                DbFacade.Instance.getInterfacesByVdsId(BondParameters.VdsId);

            // Verify that bond exist
            VdcDAL.Interface bond = interfaces.FirstOrDefault(i => i.name == BondParameters.BondName);
            if (bond == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_REMOVE_NONEXISTING_BOND.ToString());
                return false;
            }

            // Verify that this interface is a bond.
            if (bond.is_bond.HasValue && !bond.is_bond.Value)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_REMOVE_NONEXISTING_BOND.ToString());
                return false;
            }

            _network = bond.network_name;
            // Verify that bond is attached to a network
            if (string.IsNullOrEmpty(_network))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_NOT_REMOVE_UNATTACHED_BOND.ToString());
                return false;
            }

            // Collect the nics enslaved to the bond
            interfaces = interfaces.Where(i => i.bond_name == NetworkUtils.StripVlan(bond.name)).ToList();

            _interfaces = new List<string>();
            foreach (Interface iface in interfaces)
            {
                // Slave names are kept as stored here, not stripped like in the other commands.
                _interfaces.Add(iface.name);
            }

            VDS host = DbFacade.Instance.GetVdsByVdsId(BondParameters.VdsId);
            // Only Up or Maintenance hosts block removing a bond whose network belongs to the
            // cluster.
            if (host.status == VDSStatus.Up || host.status == VDSStatus.Maintenance)
            {
                List<network> networks = DbFacade.Instance.getNetworksByClusterId(host.vds_group_id);
                network net = networks.FirstOrDefault(n => n.name == bond.network_name);

                if (net != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_DEFAULT_CLUSTER_NETWORK2.ToString());
                    return false;
                }
            }

            // Check that none of the vm use this network
            string QueryCriteria = "Vms: cluster = " + host.vds_group_name;
            SearchParameters SearchQueryParams = new SearchParameters(QueryCriteria, SearchType.VM);
            // int.MaxValue removes the result limit so every VM in the cluster is checked.
            SearchQueryParams.MaxCount = int.MaxValue;
            SearchReturnValue ret = Backend.Instance.RunQuery(
                VdcQueryType.Search, SearchQueryParams) as SearchReturnValue;

            // If the search fails, the VM check is skipped and removal is allowed.
            if (ret.Succeeded)
            {
                foreach (VM vm in (IEnumerable<IVdcQueryable>)ret.ReturnValue)
                {
                    // Only VMs that are not Down block removal when one of their interfaces uses
                    // the bond's network.
                    if (vm.status != VMStatus.Down)
                    {
                        interfaces = DbFacade.Instance.getIterfacesByVmId(vm.vm_guid);
                        Interface vmIFace = interfaces.FirstOrDefault(i => i.network_name == bond.network_name);
                        if (vmIFace != null)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NOT_ALLOWED_TO_ACTION_VM_USES_NETWORK.ToString());
                            return false;
                        }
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
                return Succeeded ? AuditLogType.USER_REMOVED_BOND : AuditLogType.USER_REMOVED_BOND_FAILED;
            }
        }
    }
}
