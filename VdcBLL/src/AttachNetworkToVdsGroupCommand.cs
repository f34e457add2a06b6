/*
 * Attaches a network to a cluster and keeps the network's per-cluster status in line with the
 * hosts. CanDoAction refuses a network whose name is already attached to the cluster.
 * ExecuteCommand writes the link row as Operational and then calls SetNetworkStatus, which reads
 * the row back and sets its real status from the hosts' interfaces. SetNetworkStatus is public
 * static, so other commands can recompute the status after changing a network.
 */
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
    class AttachNetworkToVdsGroupCommand : VdsGroupCommandBase
    {
        internal AttachNetworkToVdsGroupCommand(AttachNetworkToVdsGroupParameter parameters)
            : base(parameters)
        {
        }

        internal AttachNetworkToVdsGroupParameter AttachNetworkToVdsGroupParameter
        {
            get { return Parameters as AttachNetworkToVdsGroupParameter; }
        }

        public string NetworkName
        {
            get { return AttachNetworkToVdsGroupParameter.Network.name; }
        }

        protected override void ExecuteCommand()
        {
            NetworkStatus networkStatus = NetworkStatus.Operational;

            DbFacade.Instance.AttachNetworkToCluster(AttachNetworkToVdsGroupParameter.Network,
                                                     AttachNetworkToVdsGroupParameter.VdsGroupId, networkStatus,
                                                     false);

            // that comes here because we need to re-read network cluster that was just created and was not cached
            SetNetworkStatus(AttachNetworkToVdsGroupParameter.VdsGroupId, AttachNetworkToVdsGroupParameter.Network);
            Succeeded = true;
        }

        /// <summary>
        /// Rule: the network is NonOperational as soon as one host in Up status has no interface
        /// whose network_name equals net.name. Hosts in any other status are skipped, and with no
        /// Up host the network stays Operational. Example: hosts A (Up, has the network), B
        /// (maintenance, lacks it) and C (Up, lacks it) give NonOperational because of C.
        /// </summary>
        public static void SetNetworkStatus(int vdsGroupId, network net)
        {
            NetworkStatus networkStatus = NetworkStatus.Operational;

            var vds_grps = DbFacade.Instance.GetVDSGroupsByGroupId(vdsGroupId);
            // MaxCount is raised to int.MaxValue so that the search returns every host of the
            // cluster instead of a capped number.
            VdcCommon.VdcQueries.SearchParameters searchParams = new VdcCommon.VdcQueries.SearchParameters("hosts: cluster = " + vds_grps.name, VdcCommon.Interfaces.SearchType.VDS) { MaxCount = int.MaxValue };

            List<IVdcQueryable> list = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcCommon.VdcQueries.VdcQueryType.Search, searchParams).ReturnValue;
            foreach (VDS vds in list)
            {
                if (vds.status == VDSStatus.Up)
                {
                    var interfaces = (List<Interface>)Backend.Instance.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsInterfacesByVdsId, new VdcCommon.VdcQueries.GetVdsByVdsIdParameters(vds.vds_id)).ReturnValue;

                    // One missing interface decides the result, so the loop stops at the first
                    // such host.
                    if (interfaces.FirstOrDefault(i=> i.network_name == net.name) == null)
                    {
                        networkStatus = NetworkStatus.NonOperational;
                        break;
                    }
                }
            }

            // Setting the status.

            List<network_cluster> network_clusters = DbFacade.Instance.GetAllNetworkToClusterByClusterId(vdsGroupId);
            foreach (network_cluster networkCluster in network_clusters)
            {
                // The link row is found by network id, while interfaces above were matched by
                // name; only the first matching row is updated, and if the network is not attached
                // to this cluster nothing is written.
                if (networkCluster.network_id == net.id)
                {
                    networkCluster.status = (int)networkStatus;
                    DbFacade.Instance.UpdateNetworkToCluster(networkCluster);
                    break;
                }
            }
        }


        protected override bool CanDoAction()
        {
            var networks = DbFacade.Instance.getNetworksByClusterId(AttachNetworkToVdsGroupParameter.VdsGroupId);
            // The name comparison is exact and case-sensitive, so only a network with the same
            // spelling counts as already attached.
            bool isNetworkAlreadyExists = networks.FirstOrDefault(n => n.name == AttachNetworkToVdsGroupParameter.Network.name) != null;

            if (isNetworkAlreadyExists)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NETWORK_ALREADY_ATTACHED_TO_CLUSTER.ToString());
                return false;
            }

            return true;

        }



        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.NETWORK_ATTACH_TO_CLUSTER : AuditLogType.NETWORK_ATTACH_TO_CLUSTER_FAILED; }
        }
    }
}
