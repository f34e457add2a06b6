/*
 * Adds a VM pool record through the database facade and stores that call's result as the action's
 * return value. It then picks the success or failure audit log type from Succeeded.
 */
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class AddVmPoolCommand : VmPoolCommandBase
    {
        internal AddVmPoolCommand(VmPoolOperationParameters parameters)
            : base(parameters)
        {
            // Setting the pool here stops the base getter from loading it from the database by id.
            VmPool = parameters.VmPool;
        }


        protected override void ExecuteCommand()
        {
            ActionReturnValue = DbFacade.Instance.AddVmPool(VmPool);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (Succeeded)
                    return AuditLogType.AddVmPoolSucceeded;

                return AuditLogType.AddVmPoolFailed;
            }
        }
    }
}
