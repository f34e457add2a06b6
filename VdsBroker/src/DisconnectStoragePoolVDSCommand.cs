/*
 * Asks the host to disconnect from a storage pool, sending the pool id twice with the SPM id in
 * between. The returned status goes to the inherited ProceedProxyReturnValue, and no other value
 * is produced.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class DisconnectStoragePoolVDSCommand : VdsBrokerCommand
    {
        internal DisconnectStoragePoolVDSCommand(DisconnectStoragePoolVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private DisconnectStoragePoolVDSCommandParameters DisconnectParameters
        {
            get { return Parameters as DisconnectStoragePoolVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.disconnectStoragePool(DisconnectParameters.StoragePoolId.ToString(),DisconnectParameters.VdsSpmId, DisconnectParameters.StoragePoolId.ToString()); 
            ProceedProxyReturnValue();
        }
    }
}
