/*
 * Disconnects a list of storage server connections on a host and returns, for each connection id,
 * whether the host reported status "0" for it. The struct building, the status check and the
 * result parsing all come from ConnectStorageServerVDSCommand.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
using VdcDAL;
using System.Transactions;
using VdsBroker;


namespace VdsBroker
{
    internal class DisconnectStorageServerVDSCommand : ConnectStorageServerVDSCommand
    {
        internal DisconnectStorageServerVDSCommand(ConnectStorageServerVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Same parameters and result shape as connect; only the host call differs.
        /// </summary>
        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.disconnectStorageServer((int)ConnectionParameters.StorageType, ConnectionParameters.StoragePoolId.ToString(), BuildStructFromConnectionListObject());
            // ReturnStatus reads _result.mStatus, so this check must come after _result is
            // assigned above.
            ProceedProxyReturnValue();
            ReturnValue = GetStatusListFromResult();
        }
    }
}
