/*
 * Updates a user's time-leased pool map. The constructor reads the currently stored map for the
 * same id and pool and keeps it in the new map's oldMap. ExecuteCommand then writes the new map to
 * the database and passes it to TimeLeasedVmPoolManager.UpdateAction.
 */
using VdcBLL;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class UpdateUserToTimeLeasedPoolCommand : VmPoolSimpleUserCommandBase
    {
        internal UpdateUserToTimeLeasedPoolCommand(UpdateUserVmPoolParameters parameters)
            : base(parameters)
        {
            // get the old time leased pool map for later reference
            parameters.UserPoolMap.oldMap = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(parameters.UserPoolMap.id, parameters.UserPoolMap.vm_pool_id);
        }

        private UpdateUserVmPoolParameters UpdateUserVmPoolParameters => Parameters as UpdateUserVmPoolParameters;

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.updateTimeLeasedVmPoolMap(UpdateUserVmPoolParameters.UserPoolMap);
            // The manager is updated only after the database write returns.
            TimeLeasedVmPoolManager.Instance.UpdateAction(UpdateUserVmPoolParameters.UserPoolMap);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.SYSTEM_UPDATE_USER_TIME_LEASED_POOL 
                                    : AuditLogType.SYSTEM_UPDATE_USER_TIME_LEASED_POOL_FAILED;
            }
        }
    }
}
