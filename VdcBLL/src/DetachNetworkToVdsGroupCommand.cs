/*
 * Detaches a network from a cluster after a chain of name-based checks: the network must not be
 * the first default network, and no VM or template in the cluster, nor any VM found by a live
 * search of the cluster, may have an interface bound to that name. The first failing check adds
 * one message and stops the chain. The removal itself is keyed by cluster id and network id rather
 * than by name.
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
    class DetachNetworkToVdsGroupCommand : VdsGroupCommandBase
    {
        /// <summary>
        /// Takes the attach command's parameter type, so detach reads the same VdsGroupId and
        /// Network fields that attach writes.
        /// </summary>
        internal DetachNetworkToVdsGroupCommand(AttachNetworkToVdsGroupParameter parameters)
            : base(parameters)
        {
        }

        internal AttachNetworkToVdsGroupParameter AttachNetworkToClusterParameter
        {
            get { return Parameters as AttachNetworkToVdsGroupParameter; }
        }

        protected override void ExecuteCommand()
        {
            // Deletes only the row for this cluster and network id pair, so the network itself and
            // its rows in other clusters stay.
            DbFacade.Instance.DetachNetworkToCluster(AttachNetworkToClusterParameter.VdsGroupId, AttachNetworkToClusterParameter.Network.id);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // The first entry of AddVdsGroupCommand.DefaultNetworks can never be detached from a
            // cluster.
            if (AttachNetworkToClusterParameter.Network.name == AddVdsGroupCommand.DefaultNetworks[0])
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANT_REMOVE_NETWORKS_FOR_CLUSTER.ToString());
                return false;
            }

            // The lookup is by network name inside this cluster, so any stored VM here with an
            // interface on that name blocks the detach.
            List<VmStatic> vms = DbFacade.Instance.getVmsByGroupIdAndNetworkName(AttachNetworkToClusterParameter.VdsGroupId,
                                                                                 AttachNetworkToClusterParameter.Network.name);
            if (vms.Count > 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_NETWORK_NOT_ATTACHED.ToString());
                return false;
            }

            // Templates are read per cluster, and their interfaces are then fetched one template
            // at a time.
            List<VmTemplate> templates = DbFacade.Instance.getVmTemplateByVdsGroupId(AttachNetworkToClusterParameter.VdsGroupId);
            foreach (VmTemplate template in templates)
            {
                List<Interface> interfaceList = DbFacade.Instance.getIterfacesByTemplateId(template.vmt_guid);

                // The first template with an interface on this name ends the loop, and later
                // templates are not read.
                if (interfaceList.FirstOrDefault(t => t.network_name == AttachNetworkToClusterParameter.Network.name) != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_INTERFACE_EXIST.ToString());
                    return false;
                }
            }


            // This check walks the live VM search as well as the database lookup above, so it also
            // catches interfaces that the first lookup did not return. If the search fails, the
            // check is skipped and the detach goes ahead.
            string query = "Vms: cluster = " + VdsGroup.name;
            VdcCommon.VdcQueries.SearchParameters parms = new VdcCommon.VdcQueries.SearchParameters(query, VdcCommon.Interfaces.SearchType.VM);
            parms.MaxCount = int.MaxValue;
            VdcCommon.VdcQueries.SearchReturnValue returnValue = Backend.Instance.RunQuery(VdcCommon.VdcQueries.VdcQueryType.Search, parms) as VdcCommon.VdcQueries.SearchReturnValue;
            if (returnValue.Succeeded)
            {
                IEnumerable<IVdcQueryable> vmList = (IEnumerable<IVdcQueryable>)returnValue.ReturnValue;

                foreach (VM vm in vmList)
                {
                    List<Interface> interfaceList = DbFacade.Instance.getIterfacesByVmId(vm.vm_guid);

                    if (interfaceList.FirstOrDefault(i => i.network_name == AttachNetworkToClusterParameter.Network.name) != null)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_INTERFACE_EXIST.ToString());
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Succeeded is set only after the detach call returns, so a rejected or interrupted detach
        /// logs the failure type.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.NETWORK_DETACH_FROM_CLUSTER : AuditLogType.NETWORK_DETACH_FROM_CLUSTER_FAILED; }
        }

        /// <summary>
        /// The CustomLogField attribute on the class refers to this property by name, so audit
        /// entries can show the network name.
        /// </summary>
        public string NetworkName
        {
            get { return AttachNetworkToClusterParameter.Network.name; }
        }
    }
}
