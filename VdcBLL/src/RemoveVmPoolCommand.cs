/*
 * Deletes a VM pool only when it has no member VMs and no user tag attached. CanRemoveVmPool
 * checks both conditions and adds a message for each one that fails, and CanDoAction passes it the
 * command's message list. ExecuteCommand repeats the check through CanRemoveVmPoolWithoutReasons
 * just before deleting. The pool is therefore removed only if it is still empty at that moment;
 * otherwise Succeeded stays unset.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveVmPoolCommand : VmPoolCommandBase
    {
        internal RemoveVmPoolCommand(VmPoolParametersBase parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            return CanRemoveVmPool(VmPoolParametersData.VmPoolId, ReturnValue.CanDoActionMessages);
        }

        protected override void ExecuteCommand()
        {
            if (VmPoolId.HasValue)
            {
                if (CanRemoveVmPoolWithoutReasons(VmPoolId.Value))
                {
                    DbFacade.Instance.RemoveVmPool(VmPoolId.Value);
                    Succeeded = true;
                }
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_TO_REMOVE_VM_POOL;
                }

                return AuditLogType.USER_REMOVE_VM_POOL;
            }
        }

        /// <summary>
        /// Runs the same checks with a throwaway list and returns only the verdict.
        /// </summary>
        public static bool CanRemoveVmPoolWithoutReasons(int vmPoolId)
        {
            List<string> reasons = new List<string>();
            return CanRemoveVmPool(vmPoolId,reasons);
        }

        public static bool CanRemoveVmPool(int vmPoolId, List<string> reasons)
        {
            bool canRemove = true;
            // Both checks always run, so a pool with members and an attached user gets two
            // messages.
            if (DbFacade.Instance.GetVmPoolsMapByVmPoolId(vmPoolId).Count > 0)
            {
                canRemove = false;
                reasons.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_POOL_NOT_EMPTY.ToString());
            }
            if (DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndDefaultTag(vmPoolId).Count > 0)
            {
                canRemove = false;
                reasons.Add(VdcBllMessages.ACTION_TYPE_FAILED_USER_ATTACHED_TO_POOL.ToString());
            }
            return canRemove;
        }

    }
}
