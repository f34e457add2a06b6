/*
 * Asks the host to refresh one storage pool, passing the pool id and MasterStorageDomainId as
 * strings with MasterVersion, then keeps the reply in the inherited status field and hands it to
 * ProceedProxyReturnValue.
 */
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;

namespace VdsBroker
{
    internal class RefreshStoragePoolVDSCommand : VdsBrokerCommand
    {
        internal RefreshStoragePoolVDSCommand(RefreshStoragePoolVDSCommandParameters parameters)
            : base(parameters)
        {

        }
        private RefreshStoragePoolVDSCommandParameters RefreshParameters
        {
            get { return (Parameters as RefreshStoragePoolVDSCommandParameters); }
        }
        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.refreshStoragePool(RefreshParameters.StoragePoolId.ToString(), RefreshParameters.MasterStorageDomainId.ToString(), RefreshParameters.MasterVersion);
            ProceedProxyReturnValue();
        }
    }
}
