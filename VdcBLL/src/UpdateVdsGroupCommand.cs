/*
 * Updates an existing cluster from the record in the parameters. CanDoAction compares the new
 * record with the stored one and rejects a name held by another cluster, an unknown CPU, a change
 * of CPU manufacturer while hosts exist, an unsupported or lower version, up hosts that cannot run
 * the new CPU or version, a change of an assigned data center, and a CPU change while a VM in the
 * cluster is not down. ExecuteCommand reads the old record before saving so it can detect a data
 * center change, reruns the SPM ID actions for each host, and attaches missing default networks.
 */
using System.Collections.Generic;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    // Supports:
    //  - updating cluster's name
    //  - updating cluster prefrences

    internal class UpdateVdsGroupCommand : VdsGroupOperationCommandBase
    {
        internal UpdateVdsGroupCommand(VdsGroupOperationParameters parameters)
            : base(parameters)
        {
        }

        internal VdsGroupOperationParameters VdsGroupOperationParams
        {
            get { return (VdsGroupOperationParameters)Parameters; }
        }

        protected override void ExecuteCommand()
        {
            // Read before SaveVDSGroups, because afterwards the stored data center ID would equal
            // the new one and the change below would go undetected.
            VDSGroup oldVDSGroup = DbFacade.Instance.GetVDSGroupsByGroupId(VdsGroupOperationParametersData.VdsGroup.ID);

            CheckMaxMemoryOverCommitValue();
            DbFacade.Instance.SaveVDSGroups(VdsGroupOperationParametersData.VdsGroup);

            #region  rebind smart cards on StoragePool change in cluster
            //rebind smart cards on storage pool change
            if (oldVDSGroup.storage_pool_id != VdsGroup.storage_pool_id)
            {
                // The old record has the same ID as the updated cluster. Each host has its SPM ID
                // removed if the cluster had a data center and added if it has one now. Moving
                // from none to a data center runs only Add, from a data center to none only
                // Remove, and between two data centers both, in that order.
                foreach (VdsStatic vds in DbFacade.Instance.getVdsStaticByVdsGroupId(oldVDSGroup.ID))
                {
                    VdsActionParameters parameter = new VdsActionParameters(vds.vds_id);
                    if (oldVDSGroup.storage_pool_id != null)
                    {
                        Backend.Instance.RunAction(VdcActionType.RemoveVdsSpmId, parameter);
                    }
                    if (VdsGroup.storage_pool_id != null)
                    {
                        Backend.Instance.RunAction(VdcActionType.AddVdsSpmId, parameter);
                    }
                }
            }
            #endregion

            #region dafult networks
            // make sure that all the required default networks are attached to the cluster.
            // 1) load current networks of the cluster.
            // 2) for each default network: if it's not in the cluster, add it cluster and set it to required.

            var networksInCluster = DbFacade.Instance.getNetworksByClusterId(VdsGroup.ID);
            // Duplicate names in the cluster make no difference to found. A missing default
            // network is attached only when the cluster has a data center, and every network of
            // that name in the data center is attached.
            foreach (var networkName in AddVdsGroupCommand.DefaultNetworks)
            {
                var found = false;
                foreach (var network in networksInCluster)
                {
                    if (network.name == networkName)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    // If not found add to cluster
                    if (VdsGroup.storage_pool_id != null)
                    {
                        var networksInDc = DbFacade.Instance.GetNetworksByStoragePoolId(VdsGroup.storage_pool_id.Value);
                        foreach (var network in networksInDc)
                        {
                            if (network.name == networkName)
                            {
                                DbFacade.Instance.AttachNetworkToCluster(network, VdsGroup.ID, NetworkStatus.Operational, true);
                            }
                        }
                    }
                }
            }
            #endregion

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // IsInternalCommand selects a separate pair of audit types for internal updates.
                if (VdsGroupOperationParams.IsInternalCommand)
                {
                    return Succeeded ? AuditLogType.CLUSTER_INTERNAL_UPDATE : AuditLogType.CLUSTER_INTERNAL_UPDATE_FAILED;
                }

                return Succeeded ? AuditLogType.CLUSTER_UPDATE : AuditLogType.CLUSTER_UPDATE_FAILED;

            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = base.CanDoAction();
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());

            VDSGroup existingVDSGroupById = DbFacade.Instance.GetVDSGroupsByGroupId(VdsGroup.ID);
            VDSGroup existingVDSGroupByName = DbFacade.Instance.GetVdsGroupByGroupName(VdsGroup.name);


            // Only a real conflict fails here: the name changed and a cluster with a different ID
            // already holds it. Keeping the cluster's current name passes.
            if (existingVDSGroupById != null && existingVDSGroupById.name != VdsGroup.name && existingVDSGroupByName != null && existingVDSGroupByName.ID != VdsGroup.ID)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_NAME_ALREADY_EXISTS.ToString());
                returnValue = false;
            }
            if (existingVDSGroupById == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_NOT_FOUND_GROUP.ToString());
                returnValue = false;
            }
            else
            {
                // These checks form an else-if chain, so only the first failure reports, and the
                // host scan in the final branch runs only when all earlier checks pass. The
                // manufacturer check applies only when the stored cluster already had a CPU name
                // and has at least one host.
                if (!CpuFlagsManagerHandler.CheckIfCpusExist(VdsGroup.cpu_name, VdsGroup.compatibility_version))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_TYPE_CPU_NOT_UNDERSTOOD.ToString());
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__PERFORM.ToString());
                    returnValue = false;
                }
                else if (!string.IsNullOrEmpty(existingVDSGroupById.cpu_name) && !CpuFlagsManagerHandler.CheckIfCpusSameManufacture(existingVDSGroupById.cpu_name, VdsGroup.cpu_name, VdsGroup.compatibility_version) &&
                    DbFacade.Instance.getVdsStaticByVdsGroupId(VdsGroup.ID).Count > 0)
                {
                    // valid users should not derive from current state, an error message will suffice
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_CANNOT_CHANGE_CPU_TYPE.ToString());
                    returnValue = false;
                }
                else if (!AddVdsGroupCommand.CheckVersionSupported(VdsGroup.compatibility_version, ReturnValue.CanDoActionMessages))
                {
                    returnValue = false;
                }
                else if (VdsGroup.compatibility_version < existingVDSGroupById.compatibility_version)
                {
                    // System.Version compares component by component, so going from 3.0 down to
                    // 2.2 is refused, while 2.2 up to 3.0 passes.
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_CAN_NOT_UPDATE_VERSION.ToString());
                }
                else
                {
                    // check all hosts are compatible
                    SearchParameters searchParams = new SearchParameters(string.Format("HOST: status = UP and CLUSTER = {0}", existingVDSGroupById.name), SearchType.VDS) { MaxCount = int.MaxValue };
                    // A MaxCount of int.MaxValue lets the search return every up host in the
                    // cluster, found by its stored name. The loop stops at the first host that
                    // fails either the CPU flag check or its supported cluster versions.
                    IEnumerable<IVdcQueryable> hosts = (IEnumerable<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, searchParams).ReturnValue;
                    foreach (VDS h in hosts)
                    {
                        if (!CpuFlagsManagerHandler.CheckIfServerOkForCluster(VdsGroup.cpu_name, h.cpu_flags, VdsGroup.compatibility_version))
                        {
                            // valid users should not derive from current state, an error message will suffice
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_HOSTS_CANNOT_IMPLEMENT_CPU_TYPE.ToString());
                            returnValue = false;
                            break;
                        }

                        if (!HandleVdsVersionCommand.CheckClusterVersionSupported(VdsGroup.compatibility_version, h))
                        {
                            returnValue = false;
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_HOSTS_CANNOT_IMPLEMENT_COMPATIBILITY_VERSION.ToString());
                            break;
                        }
                    }
                }

                // This runs regardless of the chain above. A cluster already in a data center
                // cannot be moved or detached, so only a cluster without a data center may be
                // given one.
                if (existingVDSGroupById.storage_pool_id != null)
                {
                    if (existingVDSGroupById.storage_pool_id != VdsGroup.storage_pool_id)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_CANNOT_UPDATE_NON_OPERATIONAL_VDS.ToString());
                        returnValue = false;
                    }
                }

                // The VM search matches by cluster name, and the loop also compares vds_group_id
                // so only VMs of this cluster count. Any such VM not Down blocks the CPU change.
                if (existingVDSGroupById.cpu_name != VdsGroup.cpu_name)
                {
                    // check all vms are down
                    SearchParameters searchParam = new SearchParameters("vms: cluster = " + existingVDSGroupById.name, SearchType.VM) { MaxCount = int.MaxValue };
                    List<IVdcQueryable> result = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, searchParam).ReturnValue;
                    foreach (VM vm in result)
                    {
                        if (vm.status != VMStatus.Down && vm.vds_group_id == existingVDSGroupById.ID)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_CANNOT_UPDATE_CPU_WHILE_VMS_RUNNING.ToString());
                            returnValue = false;
                            break;
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
