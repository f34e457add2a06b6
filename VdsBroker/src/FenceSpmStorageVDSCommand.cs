/*
 * Asks the host to fence SPM storage for one storage pool, passing the pool id as a string with
 * the PrevId and PrevLVER parameters, then keeps the reply in the inherited status field and hands
 * it to ProceedProxyReturnValue.
 */
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
namespace VdsBroker
{
    internal class FenceSpmStorageVDSCommand : VdsBrokerCommand
    {
        internal FenceSpmStorageVDSCommand(FenceSpmStorageVDSCommandParameters parameters)
            : base(parameters)
        {

        }
        private FenceSpmStorageVDSCommandParameters ParametersData
        {
            get { return (Parameters as FenceSpmStorageVDSCommandParameters); }
        }
        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.fenceSpmStorage(ParametersData.StoragePoolId.ToString(), ParametersData.PrevId, ParametersData.PrevLVER);
            ProceedProxyReturnValue();
        }
    }
}
