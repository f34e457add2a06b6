/*
 * Validates and runs the add, remove and update operations on networks. AddNetworkCommand and
 * RemoveNetworkCommand share NetworkCommon, which exposes the parameters and takes the storage
 * pool from the network itself. UpdateNetworkCommand derives straight from
 * StorageHandlingCommandBase. Each CanDoAction adds its action and type messages, then returns
 * false at the first failed rule with one failure message. Update reuses
 * AddNetworkCommand.IsVlanInRange and RemoveNetworkCommand.CommonNetworkValidation, and after
 * writing it calls AttachNetworkToVdsGroupCommand.SetNetworkStatus for every cluster of the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    [CustomLogField("NetworkName")]
    abstract class NetworkCommon : StorageHandlingCommandBase
    {
        internal NetworkCommon(AddNetworkStoragePoolParameters parameters)
            : base(parameters)
        {
            // The storage pool id is copied from the network in the parameters at construction, so
            // it is set before CanDoAction runs.
            StoragePoolId = AddNetworkParameters.Network.storage_pool_id;
        }

        internal AddNetworkStoragePoolParameters AddNetworkParameters
        {
            get { return Parameters as AddNetworkStoragePoolParameters; }
        }

        public string NetworkName
        {
            get { return AddNetworkParameters.Network.name; }
        }
    }

    class AddNetworkCommand : NetworkCommon
    {
        internal AddNetworkCommand(AddNetworkStoragePoolParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.addNetwork(AddNetworkParameters.Network);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // The action and type messages are added first, so they are present whatever the
            // outcome, including success.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__NETWORK.ToString());

            // Names longer than 15 characters are refused: 15 passes, 16 fails.
            if (AddNetworkParameters.Network.name.Length > 15)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_NAME_TOO_LONG.ToString());
                return false;
            }

            List<network> networks;
            // A network with no pool, or the empty Guid as pool, is checked against every network;
            // otherwise it is checked only against the networks of its own pool.
            if (AddNetworkParameters.Network.storage_pool_id == null || AddNetworkParameters.Network.storage_pool_id == Guid.Empty)
            {
                networks = DbFacade.Instance.getAllNetworks();
            }
            else
            {
                networks = DbFacade.Instance.GetNetworksByStoragePoolId((Guid)AddNetworkParameters.Network.storage_pool_id);
            }

            // Duplicate names are matched exactly and case-sensitively here, unlike the trimmed,
            // case-insensitive check in UpdateNetworkCommand.
            bool isNetworkAlreadyExists = networks.FirstOrDefault(net => net.name == AddNetworkParameters.Network.name) != null;
            if (isNetworkAlreadyExists)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_ALREADY_EXISTS.ToString());
                return false;
            }

            if (AddNetworkParameters.Network.vlan_id != null)
            {
                if (!IsVlanInRange((int)AddNetworkParameters.Network.vlan_id))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_INVALID_VLAN.ToString());
                    return false;
                }
                // A VLAN id may be used once per pool: a clash needs the same vlan_id and the same
                // storage_pool_id among the networks loaded above.
                if (networks.FirstOrDefault(n =>
                                                n.vlan_id == AddNetworkParameters.Network.vlan_id &&
                                                n.storage_pool_id == AddNetworkParameters.Network.storage_pool_id) !=
                    null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VLAN_ALREADY_EXISTS.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Valid VLAN ids are 0 through 4095 inclusive; for example 4095 passes, while 4096 and -1
        /// fail.
        /// </summary>
        public static bool IsVlanInRange(int vlanId)
        {
            return ((vlanId >= 0 && vlanId <= 4095));
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.NETWORK_ADD : AuditLogType.NETWORK_ADD_FAILED; }
        }
    }

    class RemoveNetworkCommand : NetworkCommon
    {
        internal RemoveNetworkCommand(AddNetworkStoragePoolParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.removeNetwork(AddNetworkParameters.Network.id);
            Succeeded = true;
        }

        /// <summary>
        /// Removal is allowed only when no cluster of the network's pool still has a network of
        /// that name attached.
        /// </summary>
        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__NETWORK.ToString());

            bool retValue = true;
            if (retValue)
            {
                retValue = CommonNetworkValidation(AddNetworkParameters.Network, ReturnValue.CanDoActionMessages);
            }

            return retValue;
        }

        /// <summary>
        /// Walks every cluster of the network's pool and fails with the used-by-clusters message at
        /// the first one that has a network with the same name. A network with no pool always
        /// passes. The message list is passed in so that callers collect the failure in their own
        /// return value.
        /// </summary>
        public static bool CommonNetworkValidation(network network, List<string> canDoActionMessages)
        {
            if (network.storage_pool_id != null)
            {
                List<VDSGroup> groups = DbFacade.Instance.GetVDSGroupsByStoragePoolId((Guid)network.storage_pool_id);
                foreach (VDSGroup group in groups)
                {
                    List<network> clusterNetworkList = DbFacade.Instance.getNetworksByClusterId(group.ID);
                    if (clusterNetworkList.FirstOrDefault(n=> n.name == network.name) != null)
                    {
                        canDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_IS_USED_BY_CLUSTERS.ToString());
                        return false;
                    }
                }
            }

            return true;
        }


        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.NETWORK_REMOVE_COMPLETED : AuditLogType.NETWORK_REMOVE_FAILED; }
        }
    }

    class UpdateNetworkCommand : StorageHandlingCommandBase
    {
        /// <summary>
        /// Clusters of the storage pool, loaded in CanDoAction after the name checks and reused in
        /// ExecuteCommand; ExecuteCommand therefore needs a CanDoAction run that reached that
        /// point.
        /// </summary>
        private List<VDSGroup> _clusters; 

        internal UpdateNetworkCommand(AddNetworkStoragePoolParameters parameters)
            : base(parameters)
        {
        }

        internal AddNetworkStoragePoolParameters AddNetworkParameters
        {
            get { return Parameters as AddNetworkStoragePoolParameters; }
        }

        protected override void ExecuteCommand()
        {
            // After the row is updated, the network's status is recomputed for each cluster of the
            // pool; clusters the network is not attached to get no write from SetNetworkStatus.
            DbFacade.Instance.updateNetwork(AddNetworkParameters.Network);

            foreach (VDSGroup cluster in _clusters)
            {
                AttachNetworkToVdsGroupCommand.SetNetworkStatus(cluster.ID, AddNetworkParameters.Network);
            }
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // Every network is loaded, not only those of the pool, and the VLAN and name checks
            // below filter by storage_pool_id themselves.
            List<network> networks = DbFacade.Instance.getAllNetworks();

            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__NETWORK.ToString());

            if (StoragePool == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_NOT_EXIST.ToString());
                return false;
            }

            if (AddNetworkParameters.Network.name.Length > 15)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_NAME_TOO_LONG.ToString());
                return false;
            }

            if (AddNetworkParameters.Network.vlan_id != null)
            {
                if (!AddNetworkCommand.IsVlanInRange((int)AddNetworkParameters.Network.vlan_id))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_INVALID_VLAN.ToString());
                    return false;
                }
                // The network being updated is excluded by id, so keeping its own VLAN id is not a
                // clash.
                if (networks.FirstOrDefault(n =>
                                                n.vlan_id == AddNetworkParameters.Network.vlan_id &&
                                                n.storage_pool_id == AddNetworkParameters.Network.storage_pool_id && n.id != AddNetworkParameters.Network.id) !=
                    null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VLAN_ALREADY_EXISTS.ToString());
                    return false;
                }
            }

            network foundNetwork =
                networks.FirstOrDefault(n => (n.id == AddNetworkParameters.Network.id));

            if (foundNetwork == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_NOT_EXIST.ToString());
                return false;
            }

            // Names are compared trimmed and lower-cased within the same pool, excluding the
            // network itself: ' Red ' would clash with another network named 'red'.
            network nameFoundNetwork =
              networks.FirstOrDefault(n => (n.name.Trim().ToLower() == AddNetworkParameters.Network.name.Trim().ToLower()) && n.id != AddNetworkParameters.Network.id && n.storage_pool_id == AddNetworkParameters.Network.storage_pool_id);

            if (nameFoundNetwork != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_NAME_IN_USE.ToString());
                return false;
            }

            _clusters = DbFacade.Instance.GetVDSGroupsByStoragePoolId(StoragePool.id);
            foreach (VDSGroup cluster in _clusters)
            {
                // Any VM in a cluster of the pool with an interface on the network name given in
                // the parameters blocks the update.
                List<VmStatic> vms = DbFacade.Instance.getVmsByGroupIdAndNetworkName(
                    cluster.ID,
                    AddNetworkParameters.Network.name);
                if (vms.Count > 0)
                {
                    ReturnValue.CanDoActionMessages.Add(
                        VdcBllMessages.ACTION_TYPE_FAILED_VM_INTERFACE_EXIST.ToString());
                    return false;
                }
            }

            // The attachment check runs on the stored network, so it uses the stored name and pool
            // rather than the new values.
            if (RemoveNetworkCommand.CommonNetworkValidation(foundNetwork, ReturnValue.CanDoActionMessages))
            {
                return true;
            }

            return false;
        }
    }
}
