/*
 * Deletes a cluster by ID after CanDoAction confirms it is not the cluster with ID 0 and holds no
 * hosts, VMs, templates or VM pools. Each check runs independently, so every failing reason is
 * added to the messages, not only the first.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    // Supports:
    //  - removing a cluster from operation

    internal class RemoveVdsGroupCommand : VdsGroupCommandBase
    {
        /// <summary>
        /// Cluster ID that CanDoAction never allows to be removed.
        /// </summary>
        private const int DefaultVDSGroupID = 0;

        internal RemoveVdsGroupCommand(VdsGroupParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            // Removes only the cluster row and relies on CanDoAction having found no hosts, VMs,
            // templates or pools in it.
            DbFacade.Instance.RemoveVDSGroups(VdsGroup.ID);

            Succeeded = true;
        }

        protected override bool CanDoAction()
        {

            List<vm_pools> lstVmPools = null;
            bool returnValue = base.CanDoAction();

            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());

            // check the cluster not 'Default'  Cluster
            if (VdsGroup.ID == DefaultVDSGroupID)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_REMOVE_DEFAULT_CLUSTER_IS_ILLEGAL.ToString());
                returnValue = false;
            }
            // check there are no VDS's defined in the Cluster
            if (DbFacade.Instance.getVdsStaticByVdsGroupId(VdsGroup.ID).Count != 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_REMOVE_CLUSTER_CONTAIN_HOSTS.ToString());
                returnValue = false;
            }
            // check there are no VM's defined in the Cluster
            if (DbFacade.Instance.getVmStaticByVdsGroupId(VdsGroup.ID).Count != 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_REMOVE_CLUSTER_CONTAIN_VMS.ToString());
                returnValue = false;
            }
            // check there are no templates defined in the Cluster
            if (DbFacade.Instance.getVmTemplateByVdsGroupId(VdsGroup.ID).Count != 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_REMOVE_CLUSTER_CONTAIN_TEMPLATES.ToString());
                returnValue = false;
            }

            // Pools are not fetched by cluster, so all pools are loaded and scanned. The loop
            // stops at the first pool in this cluster, since one message covers any number of
            // them.
            if ((lstVmPools = DbFacade.Instance.GetAllVmPools()).Count > 0)
            {
                foreach (vm_pools vmPool in lstVmPools)
                {
                    if (vmPool.vds_group_id == VdsGroup.ID)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_REMOVE_CLUSTER_CONTAIN_VM_POOLS.ToString());
                        returnValue = false;
                        break;
                    }
                }
            }

            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.CLUSTER_REMOVE : AuditLogType.CLUSTER_REMOVE_FAILED;
            }
        }
    }
}
