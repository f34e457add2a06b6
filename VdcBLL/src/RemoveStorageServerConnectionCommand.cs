/*
 * Disconnects the host named by the parameters' VdsId from the command's Connection. Succeeded is
 * taken directly from the disconnect call's result.
 */
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [InternalCommand]
    internal class RemoveStorageServerConnectionCommand : StorageServerConnectionCommandBase
    {
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal RemoveStorageServerConnectionCommand(StorageServerConnectionParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            // The host id comes straight from the parameters, not from Vds, so no host lookup
            // takes place.
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(
                                    VDSCommandType.DisconnectStorageServer,
                                    new ConnectStorageServerVDSCommandParameters(
                                        StorageServerConnectionParameters.VdsId,
                                        StorageServerConnectionParameters.StoragePoolId,
                                        StorageServerConnectionParameters.StorageServerConnection.storage_type,
                                        new List<storage_server_connections>() { Connection })).Succeeded;
        }

        /// <summary>
        /// Reads through Connection, so a subclass that overrides Connection also changes this
        /// value.
        /// </summary>
        protected virtual string StorageConnection => Connection.connection;
    }
}
