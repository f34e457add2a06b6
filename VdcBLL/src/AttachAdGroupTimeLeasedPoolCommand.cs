/*
 * Attaches a directory group to a time-leased VM pool and picks the audit entry from the outcome.
 * The pool name for the log comes from VmPoolToAdGroupBaseCommand, and the group name from
 * AdGroupsHandlingCommandBase.
 */
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class AttachAdGroupTimeLeasedPoolCommand : VmPoolToAdGroupBaseCommand
    {
        internal AttachAdGroupTimeLeasedPoolCommand(AttachAdGroupTimeLeasedPoolCommandParameters parameters)
            : base(parameters)
        {
        }

        private AttachAdGroupTimeLeasedPoolCommandParameters AttachAdGroupTimeLeasedPoolCommandParameters
        {
            get { return Parameters as AttachAdGroupTimeLeasedPoolCommandParameters; }
        }

        /// <summary>
        /// Stores the lease map, then registers it with the lease manager. Both steps use the same
        /// map object from the parameters.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Uses the group object carried in the parameters, not the one the base looks up by
            // AdElementId.
            AdGroupsHandlingOperationBase.AddAdGroupToDBWithPermissionIfNeeded(AttachAdGroupTimeLeasedPoolCommandParameters.AdGroup, Parameters.SessionId);
            DbFacade.Instance.addTimeLeasedVmPoolMap(AttachAdGroupTimeLeasedPoolCommandParameters.TimeLeasedVmPoolMap);
            TimeLeasedVmPoolManager.Instance.AddAction(AttachAdGroupTimeLeasedPoolCommandParameters.TimeLeasedVmPoolMap);
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                // Succeeded is set only as the last step of ExecuteCommand, so a step that throws
                // before then yields the failed entry.
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.USER_ATTACH_AD_GROUP_TO_TIME_LEASED_POOL_FAILED;
                }
                return VdcDAL.AuditLogType.USER_ATTACH_AD_GROUP_TO_TIME_LEASED_POOL;
            }
        }
    }
}
