/*
 * Attaches a user to a time-leased VM pool. CanDoAction refuses when a map for the same user and
 * pool already exists. ExecuteCommand then calls initUser, stores the supplied map in the database
 * and registers the same map with TimeLeasedVmPoolManager.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class AttachUserToTimeLeasedPoolCommand : VmPoolUserCommandBase
    {
        internal AttachUserToTimeLeasedPoolCommand(AttachUserToTimeLeasedPoolParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool retValue = true;
            // VmPoolId.Value throws InvalidOperationException when VmPoolId has no value.
            var timeLeasedVmPoolMap = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(AdUserId, VmPoolId.Value);
            if (timeLeasedVmPoolMap != null)
            {
                // On a duplicate, only this message is added before refusing.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
                retValue = false;
            }

            return retValue;
        }

        private AttachUserToTimeLeasedPoolParameters AttachUserToTimeLeasedPoolParameters => Parameters as AttachUserToTimeLeasedPoolParameters;
        protected override void ExecuteCommand()
        {
            initUser();
            DbFacade.Instance.addTimeLeasedVmPoolMap(AttachUserToTimeLeasedPoolParameters.UserPoolMap);
            // Registered only after the database insert returns.
            TimeLeasedVmPoolManager.Instance.AddAction(AttachUserToTimeLeasedPoolParameters.UserPoolMap);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.SYSTEM_ATTACH_TO_TIME_LEASED_POOL
                                    : AuditLogType.SYSTEM_ATTACH_TO_TIME_LEASED_POOL_FAILED;
            }
        }

    }
}
