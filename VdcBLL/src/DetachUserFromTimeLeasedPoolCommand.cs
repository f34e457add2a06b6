using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Revokes a user's time lease on a pool: stops that user's running pool machines, removes the
    /// tags and deletes the lease row.
    /// </summary>
    internal class DetachUserFromTimeLeasedPoolCommand : VmPoolSimpleUserCommandBase
    {
        internal DetachUserFromTimeLeasedPoolCommand(DetachUserFromTimeLeasedPoolParameters parameters)
            : base(parameters)
        {
        }

        private DetachUserFromTimeLeasedPoolParameters DetachUserFromTimeLeasedPoolParameters => Parameters as DetachUserFromTimeLeasedPoolParameters;

        protected override void ExecuteCommand()
        {
            // A missing lease is not an error; the command still reports success and does nothing.
            var timeLeasedVmPoolMap = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(AdUserId, VmPoolId.Value);
            if (timeLeasedVmPoolMap != null)
            {
                // These tag mappings cover every pool the user is in, so each machine is filtered
                // by pool below.
                var assignedVmByUserByPool = DbFacade.Instance.GetTagVmMapByAdElementId(AdUserId);
                if (assignedVmByUserByPool.Count != 0)
                {
                    foreach (var tvm in assignedVmByUserByPool)
                    {
                        var vm = DbFacade.Instance.GetvmsBy_vm_guid(tvm.vm_id);
                        // Machines that belong to no pool have a null pool id and are skipped.
                        if (vm.VmPoolId == VmPoolId && vm.VmPoolId.HasValue)
                        {
                            // if the vm is up then stop it and then remove the tag mapping.
                            // this method will be stopped only when all the vms are already down or
                            // in image locked state i.e. trying to stop the vm
                            // otherwise the vms are destroyed when  try to remove user from pool
                            if (vm.isStatusUp())
                                Backend.Instance.RunAction(VdcActionType.ShutdownVm,
                                                           new StopVmParameters(tvm.vm_id, StopVmTypeEnum.NORMAL) { ShouldBeLogged = false });

                            // The tag is removed even when the shutdown request fails, because the
                            // result of ShutdownVm is not checked.
                            Backend.Instance.RunAction(VdcActionType.DetachUserFromVmFromPool,
                                                       new VmPoolSimpleUserParameters(timeLeasedVmPoolMap.vm_pool_id, AdUserId) { ShouldBeLogged = false });
                        }
                    }
                }

                // Unlike the per-machine call above, this passes the lease id, not AdUserId, as
                // the user.
                Backend.Instance.RunAction(VdcActionType.DetachVmPoolFromUser,
                                           new VmPoolSimpleUserParameters(timeLeasedVmPoolMap.vm_pool_id, timeLeasedVmPoolMap.id) { ShouldBeLogged = false });

                DbFacade.Instance.removeTimeLeasedVmPoolMap(timeLeasedVmPoolMap.id, timeLeasedVmPoolMap.vm_pool_id);

                // remove the action after everything else was done, otherwise there might be a situation
                // where the user was moved/removed but the vms didn't succeed and so they will not be destroyed ever
                // if detached internally it is the job of the caller to remove the user from the manager
                if (!DetachUserFromTimeLeasedPoolParameters.IsInternal)
                {
                    // An internal detach leaves the manager entry in place, and the caller must
                    // remove it.
                    TimeLeasedVmPoolManager.Instance.RemoveAction(timeLeasedVmPoolMap);
                }
            }
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                AuditLogType logType;
                // Internal detaches log USER_REMOVED_* and external ones log SYSTEM_DETACH_*.
                if (DetachUserFromTimeLeasedPoolParameters.IsInternal)
                {
                    // auto detach
                    logType = Succeeded ? AuditLogType.USER_REMOVED_FROM_VM_POOL_TIME_LEASED :
                        AuditLogType.USER_REMOVED_FROM_VM_POOL_TIME_LEASED_FAILED;
                }
                else
                {
                    logType = Succeeded ? AuditLogType.SYSTEM_DETACH_FROM_TIME_LEASED_POOL
                                    : AuditLogType.SYSTEM_DETACH_FROM_TIME_LEASED_POOL_FAILED;
                }

                return logType;
            }
        }
    }
}
