using System;
using System.Collections.Generic;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class VmPoolHandler 
    {
        /// <summary>
        /// When Vm is stopped we need to update VmPool (if the VM is in the Pool)
        /// but only that the status is changed by the VM (not the server) and not from the UI
        /// not in trasition on another command
        /// </summary>
        /// <param name="vmId"></param>
        public static void ProcessVmPoolOnStopVm(Guid vmId)
        {
            // Pool users are removed only for vms in an automatic pool, so the machine can be
            // handed to the next user.
            vm_pool_map mapVmToPool = DbFacade.Instance.GetVmPoolsMapByVmGuid(vmId);
            if (mapVmToPool != null)
            {
                // check whether user pool
                vm_pools pool = DbFacade.Instance.GetVmPoolByVmPoolId(mapVmToPool.vm_pool_id.Value);
                if (pool != null && pool.vm_pool_type == VmPoolType.Automatic)
                {
                    List<DbUser> prevUsers = DbFacade.Instance.GetUsersByVmGuid(vmId);
                    foreach (DbUser user in prevUsers)
                    {
                        Backend.Instance.RunAction(VdcActionType.DetachUserFromVmFromPool,
                            new VmPoolSimpleUserParameters(mapVmToPool.vm_pool_id.Value, user.user_id));
                    }
                }
            }

            // Runs for every stopped vm, pooled or not: a stateless image map means its temporary
            // snapshot is deleted.
            if (DbFacade.Instance.GetStatelessVmImageMapByVmId(vmId).Count > 0)
            {
                QLogger.Instance.DebugFormat("VdcBll.VmPoolHandler.ProcessVmPoolOnStopVm - Deleting snapshot for stateless vm {0}", vmId);
                Backend.Instance.RunAction(VdcActionType.RestoreStatelessVm, new VmOperationParameterBase(vmId));
            }
        }
    }
}
