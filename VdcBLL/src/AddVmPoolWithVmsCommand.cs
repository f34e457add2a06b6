/*
 * Validates and creates a new VM pool, relying on the CommonVmPoolWithVmsCommand base for the
 * shared pool-with-VMs flow. CanDoAction rejects the blank template before the base checks run.
 * GetPoolId supplies the pool id by inserting the pool row. The audit type separates three
 * outcomes using AddVmsSucceded and Succeeded.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    [NonTransactiveCommandAttribute]
    internal class AddVmPoolWithVmsCommand : CommonVmPoolWithVmsCommand
    {
        internal AddVmPoolWithVmsCommand(AddVmPoolWithVmsParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            // Pool VMs must come from a real template. When the blank template fails this check,
            // the && below skips base.CanDoAction entirely.
            if (CommonVmPoolWithVmsParametersData.VmStaticData.vmt_guid == VmTemplateHandler.BlankVmTemplateId)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CAN_NOT_ADD_VM_FROM_TEMPLATE.ToString());
            }
            returnValue = returnValue && base.CanDoAction();
            // Any failure, whether from the template check or from the base, is followed by the
            // two generic pool-failure messages.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_POOL.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED.ToString());


            }
            return returnValue;
        }

        protected override int GetPoolId()
        {
            int returnValue = DbFacade.Instance.AddVmPool(VmPool);
            return returnValue;
        }


        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // A VM failure while the command itself succeeded gets the pool-with-VMs-failed
                // type rather than the plain add failure.
                if (!AddVmsSucceded)
                {
                    if (!Succeeded)
                    {
                        return AuditLogType.USER_FAILED_TO_ADD_VM_POOL;
                    }
                    return AuditLogType.USER_ADD_VM_POOL_WITH_VMS_FAILED;
                }
                return AuditLogType.USER_ADD_VM_POOL;
            }
        }
    }
}
