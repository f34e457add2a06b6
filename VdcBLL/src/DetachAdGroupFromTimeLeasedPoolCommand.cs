/*
 * Takes a directory group off a time-leased VM pool. The constructor reads the group's current
 * time-lease map for the pool before anything changes. ExecuteCommand stops each running VM that
 * the group holds from this pool, then detaches each of those VMs from the pool through a separate
 * action. It then deletes the time-lease map and the link between the group's tag and the pool.
 * Unless the run is internal, the saved map is also handed to the time-leased pool manager for
 * removal, and the audit log type depends on both the internal flag and the outcome.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class DetachAdGroupFromTimeLeasedPoolCommand : VmPoolToAdGroupBaseCommand
    {
        private readonly bool mInternal;
        private readonly VdcDAL.time_lease_vm_pool_map mMap;

        internal DetachAdGroupFromTimeLeasedPoolCommand(DetachAdGroupFromTimeLeasedPoolParameters parameters)
            : base(parameters)
        {
            // Read here, before ExecuteCommand deletes the row, so the manager later gets the map
            // as it was.
            mMap = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(parameters.AdElementId, parameters.VmPoolId);
            mInternal = parameters.IsInternal;
        }

        protected override void ExecuteCommand()
        {
            List<tags_vm_map> tagsVmMaps = DbFacade.Instance.getTimeLeasedUserVmsByAdGroupAndVmPoolId(AdGroup.id, VmPoolId);
            foreach (tags_vm_map tag in tagsVmMaps)
            {
                VM vm = DbFacade.Instance.GetvmsBy_vm_guid(tag.vm_id);
                // A VM is stopped only if it still belongs to this pool and is up; other VMs are
                // not stopped but are still detached below.
                if (vm.VmPoolId == VmPoolId && vm.VmPoolId != null && vm.isStatusUp())
                {
                    StopVmParameters parameters = new StopVmParameters(vm.vm_guid, StopVmTypeEnum.NORMAL) { SessionId = Parameters.SessionId };
                    Backend.Instance.RunAction(VdcActionType.StopVm, parameters);
                }
            }
            // Detaching runs as a second loop, after every stop request for the list has been
            // issued.
            foreach (tags_vm_map tag in tagsVmMaps)
            {
                DetachUserFromTimeLeasedPoolParameters parameters = new DetachUserFromTimeLeasedPoolParameters(VmPoolId, tag.vm_id, false)
                {
                    SessionId = Parameters.SessionId
                };
                Backend.Instance.RunAction(VdcActionType.DetachUserFromTimeLeasedPool, parameters);
            }
            DbFacade.Instance.removeTimeLeasedVmPoolMap(GroupId, VmPoolId);
            tags tag1 = DbFacade.Instance.GetAdElementTagByAdElement(GroupId);
            DbFacade.Instance.RemoveTagsVmPoolMap(tag1.tag_id, VmPoolId);
            // Internal runs leave the manager untouched.
            if (!mInternal) TimeLeasedVmPoolManager.Instance.RemoveAction(mMap);
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (mInternal)
                {
                    if (!Succeeded)
                    {
                        return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_TIME_LEASED_POOL_FAILED_INTERNAL;
                    }
                    return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_TIME_LEASED_POOL_INTERNAL;
                }
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_TIME_LEASED_POOL_FAILED;
                }
                return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_TIME_LEASED_POOL;
            }
        }
    }
}
