/*
 * Reports whether a storage pool is usable: the result is true only when the pool exists in the
 * database, its status is Up and the shared IRS proxy data is valid.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker{
    class IsValidVDSCommand : IrsBrokerCommand{
        internal IsValidVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVDSCommand()
        {
            var storagePool = DbFacade.Instance.GetStoragePoolById((Parameters as IrsBaseVDSCommandParameters).StoragePoolId);
            try
            {
                VDSReturnValue.ReturnValue = (storagePool != null && storagePool.status == VdcDAL.StoragePoolStatus.Up && CurrentIrsProxyData.IsValid);
            }
            catch (System.Exception e)
            {
                // Any exception while evaluating the check is logged as a warning and reported as
                // false; the database lookup sits outside the try, so its exceptions propagate.
                QLogger.Instance.WarnFormat("IsValidVDSCommand failed: {0}", e.Message);
                VDSReturnValue.ReturnValue = false;
            }
        }
    }
}
