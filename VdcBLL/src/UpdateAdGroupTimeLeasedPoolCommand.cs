/*
 * Changes the time-lease settings of a directory group on a VM pool. The constructor reads the
 * stored map and attaches it as oldMap of the new map. ExecuteCommand writes the new map to the
 * database, then passes it, old values included, to the time-leased pool manager.
 */
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class UpdateAdGroupTimeLeasedPoolCommand : VmPoolToAdGroupBaseCommand
    {
        private readonly VdcDAL.time_lease_vm_pool_map mMap;

        internal UpdateAdGroupTimeLeasedPoolCommand(ADElementTimeLeasedVmPoolParametersBase parameters)
            : base(parameters)
        {
            mMap = parameters.TimeLeasedVmPoolMap;
            // Must be read here, before ExecuteCommand overwrites the row.
            mMap.oldMap = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(mMap.id, mMap.vm_pool_id);
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.updateTimeLeasedVmPoolMap(mMap);
            TimeLeasedVmPoolManager.Instance.UpdateAction(mMap);
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.USER_UPDATE_AD_GROUP_TO_TIME_LEASED_POOL_FAILED;
                }
                return VdcDAL.AuditLogType.USER_UPDATE_AD_GROUP_TO_TIME_LEASED_POOL;
            }
        }
    }
}
