/*
 * Checks storage server connections instead of making them: it builds the same connection structs
 * as the connect command and calls validateStorageServerConnection, then maps each id to a success
 * flag in the same way.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdsBroker;

namespace VdsBroker
{
    internal class ValidateStorageServerConnectionVDSCommand : ConnectStorageServerVDSCommand
    {
        internal ValidateStorageServerConnectionVDSCommand(ConnectStorageServerVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The reply goes into the inherited _result, so the inherited ReturnStatus and status
            // parsing work unchanged.
            _result = Broker.validateStorageServerConnection((int)ConnectionParameters.StorageType, ConnectionParameters.StoragePoolId.ToString(), BuildStructFromConnectionListObject());
            ProceedProxyReturnValue();
            ReturnValue = GetStatusListFromResult();
        }
    }
}
