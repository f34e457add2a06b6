/*
 * Attaches a cluster network to one interface of a host, then refreshes the host's network data
 * from the host. CanDoAction rejects the request in several cases: the interface is not stored for
 * the host, the parameters name a bond it belongs to, it already carries a network, the network
 * already sits on another interface, the cluster lacks the network, a static IP has no address, or
 * an untagged network would go on an interface with VLAN children. ExecuteCommand builds the
 * AddNetwork call, expanding a bond into its member interfaces. It then runs CollectVdsNetworkData
 * and updates the network's status in the cluster, and sets Succeeded only when both host calls
 * succeed.
 */
namespace VdcBLL
{
    using System.Collections.Generic;
    using DbBroker = VdcDAL.DbBroker;
    using System.Linq;
    using VdcCommon.VDSCommands;
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    using VdcDAL;
    using VdcUtils;

    internal class AttachNetworkToVdsInterfaceCommand : VdsNetworkCommand
    {
        internal AttachNetworkToVdsInterfaceCommand(AttachNetworkToVdsParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            string bond = null;
            string address = NetworkParameters.Address;
            // An empty or missing subnet falls back to the network's own subnet, and an empty or
            // null gateway becomes an empty string.
            string subnet = string.IsNullOrEmpty(NetworkParameters.Subnet) ? NetworkParameters.Network.subnet : NetworkParameters.Subnet;
            string gateway = string.IsNullOrEmpty(NetworkParameters.Gateway) ? string.Empty : NetworkParameters.Gateway;
            List<string> ifs = new List<string>();
            // A plain interface is sent as a one-entry list with no bond name; for example, eth0
            // gives bond null and interfaces [eth0].
            ifs.Add(NetworkParameters.Interface.name);
            // is_bond is nullable, and both null and false keep the single-interface list.
            if (NetworkParameters.Interface.is_bond != null)
            {
                if (NetworkParameters.Interface.is_bond.Value)
                {
                    // For a bond, the list is rebuilt from the host's stored interfaces whose
                    // bond_name matches, and the bond name is passed separately; for example,
                    // bond0 over eth1 and eth2 gives bond bond0 and interfaces [eth1, eth2].
                    ifs.Clear();
                    bond = NetworkParameters.Interface.name;
                    List<VdcDAL.Interface> interfaces = DbBroker.DbFacade.Instance.getInterfacesByVdsId(AttachNetworkToVdsParameters.VdsId);
                    foreach (VdcDAL.Interface iface in interfaces)
                    {
                        if (iface.bond_name == NetworkParameters.Interface.name)
                        {
                            ifs.Add(iface.name);
                        }
                    }
                }
            }

            // The VLAN id is read through AttachNetworkToVdsParameters and the other values
            // through NetworkParameters; both properties cast the same Parameters object.
            var networkParams = new NetworkVdsmVDSCommandParameters(
                NetworkParameters.VdsId,
                NetworkParameters.Network.name,
                AttachNetworkToVdsParameters.Network.vlan_id,
                bond,
                ifs.ToArray(), address, subnet, gateway, NetworkParameters.Network.stp, NetworkParameters.BondingOptions, NetworkParameters.BootProtocol);

            var ret = Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.AddNetwork, networkParams);
            if (ret.Succeeded)
            {
                // Network data is collected again only after AddNetwork succeeded, so the stored
                // interfaces show the new attachment before the cluster network status is
                // recomputed.
                ret = Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.CollectVdsNetworkData, new VdsIdAndVdsVDSCommandParametersBase(AttachNetworkToVdsParameters.VdsId));
                if (ret.Succeeded)
                {
                    // SetNetworkStatus gets the host's cluster id from the stored host row read
                    // after the refresh.
                    int vdsGroupId = DbBroker.DbFacade.Instance.GetVdsByVdsId(AttachNetworkToVdsParameters.VdsId).vds_group_id;
                    AttachNetworkToVdsGroupCommand.SetNetworkStatus(vdsGroupId, NetworkParameters.Network);
                    Succeeded = true;
                }
            }
        }

        public VdcCommon.VdcAction.AttachNetworkToVdsParameters AttachNetworkToVdsParameters
        {
            get { return Parameters as VdcCommon.VdcAction.AttachNetworkToVdsParameters; }
        }

        protected override bool CanDoAction()
        {
            // All interface checks below use the host's interfaces as stored in the database,
            // matched by name.
            List<VdcDAL.Interface> interfaces = DbBroker.DbFacade.Instance.getInterfacesByVdsId(AttachNetworkToVdsParameters.VdsId);
            VdcDAL.Interface iface = interfaces.FirstOrDefault(i => i.name == AttachNetworkToVdsParameters.Interface.name);
            if (iface == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_INTERFACE_NOT_EXIST.ToString());
                return false;
            }

            // This check reads bond_name from the interface passed in the parameters, not from the
            // stored row found above.
            if (!string.IsNullOrEmpty(AttachNetworkToVdsParameters.Interface.bond_name))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_INTERFACE_PART_OF_BOND.ToString());
                return false;
            }

            // An interface carries at most one network here, so any stored network name rejects
            // the attach.
            if (!string.IsNullOrEmpty(iface.network_name))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_INTERFACE_ALREADY_ATTACHED_TO_NETWORK.ToString());
                return false;
            }

            // this check is here to ensure in cases where the network was attached to the host but not to the DB 
            // (can happen if vdsFacade didn't return succeeded but enough time passed for a vds-upped-event to arrive)
            iface = interfaces.FirstOrDefault(i => i.network_name == AttachNetworkToVdsParameters.Network.name);

            if (iface != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_NETWORK_ALREADY_ATTACHED_TO_INTERFACE.ToString());
                return false;
            }

            // The network must be defined in the host's cluster; Vds is the host loaded by the
            // base command.
            List<network> networks = DbBroker.DbFacade.Instance.getNetworksByClusterId(Vds.vds_group_id);
            if (networks.FirstOrDefault(n => n.name == AttachNetworkToVdsParameters.Network.name) == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_NOT_EXISTS.ToString());
                return false;
            }

            // Only the static IP protocol requires an address, and other protocols accept an empty
            // one.
            if (AttachNetworkToVdsParameters.BootProtocol == NetworkBootProtocol.StaticIp)
            {
                if (string.IsNullOrEmpty(AttachNetworkToVdsParameters.Address))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NETWORK_ADDR_MANDATORY.ToString());
                    return false;
                }
            }

            // An untagged network (no vlan_id) is refused on an interface that already has VLAN
            // child interfaces, while a tagged network skips this query.
            if (!AttachNetworkToVdsParameters.Network.vlan_id.HasValue)
            {
                VdcQueryReturnValue queryRetVal = Backend.Instance.RunQuery(
                    VdcQueryType.GetAllChildVlanInterfaces,
                    new GetAllChildVlanInterfacesQueryParameters(AttachNetworkToVdsParameters.VdsId, AttachNetworkToVdsParameters.Interface));
                List<VdcDAL.Interface> childVlans = queryRetVal.ReturnValue as List<VdcDAL.Interface>;
                if (childVlans.Count > 0)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_INTERFACE_CONNECTED_TO_VLAN.ToString());
                    return false;
                }
            }

            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_ATTACH_NETWORK_TO_VDS_INTERFACE;
                }
                return AuditLogType.USER_ATTACH_NETWORK_TO_VDS_INTERFACE;
            }
        }
    }
}
