/*
 * Updates an existing VM pool through the shared pool-with-VMs flow of CommonVmPoolWithVmsCommand.
 * GetPoolId writes the changed pool and returns the id it already carries, whereas creation takes
 * the id from the insert. CanDoAction adds a pool-existence check and a VM-count check after the
 * base checks.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    [NonTransactiveCommandAttribute]
    internal class UpdateVmPoolWithVmsCommand : CommonVmPoolWithVmsCommand
    {
        internal UpdateVmPoolWithVmsCommand(AddVmPoolWithVmsParameters parameters)
            : base(parameters)
        {
        }

        protected override int GetPoolId()
        {
            DbFacade.Instance.UpdateVmPool(VmPool);
            return VmPool.vm_pool_id;
        }

        protected override bool CanDoAction()
        {
            // The extra checks below apply only when the base validation passed, although the pool
            // row is read either way.
            bool canUpdate = base.CanDoAction();

            vm_pools dbVmPool = DbFacade.Instance.GetVmPoolByVmPoolId(VmPool.vm_pool_id);
            //check pool exists
            if (canUpdate &&
                dbVmPool==null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_POOL_NOT_EXIST.ToString());
                canUpdate = false;
            }
            else if (canUpdate &&
                CommonVmPoolWithVmsParametersData.VmsCount < 0)
            {
                // Only a negative VmsCount is refused. Zero passes, so an update need not add any
                // VMs.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NEGATIVE_POOL_VMS_COUNT.ToString());
                canUpdate = false;
            }

            // Every failure, whether from the base or from the checks here, ends with the generic
            // cannot-update message.
            if (!canUpdate)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANT_UPDATE_VM_POOL.ToString());
            }
            return canUpdate;
        }


        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // The audit type depends only on AddVmsSucceded, not on Succeeded.
                if (!AddVmsSucceded)
                {
                    return AuditLogType.USER_UPDATE_VM_POOL_WITH_VMS_FAILED;
                }
                return AuditLogType.USER_UPDATE_VM_POOL_WITH_VMS;
            }
        }
    }
}
