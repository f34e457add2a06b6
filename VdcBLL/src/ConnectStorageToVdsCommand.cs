/*
 * Connects one host to one storage server connection. CanDoAction asks the host to validate the
 * connection first, and ExecuteCommand then issues the real connect for Vds. Both steps judge the
 * returned per-connection results with the helper for the connection's storage type. Connect takes
 * a host id, so subclasses can connect hosts other than Vds.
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
    internal class ConnectStorageToVdsCommand : StorageServerConnectionCommandBase
    {
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal ConnectStorageToVdsCommand(StorageServerConnectionParametersBase parameters)
            : base(parameters)
        {
        }

		protected override bool CanDoAction()
        {
            bool retVal = true;
			// The cast expects the command's ReturnValue to be a Dictionary<string, bool>; any
			// other type throws InvalidCastException.
			Dictionary<string, bool> returnValue =((Dictionary<string, bool>)Backend.Instance.ResourceManager.RunVdsCommand(
										VDSCommandType.ValidateStorageServerConnection,
										new ConnectStorageServerVDSCommandParameters(
											Vds.vds_id,
											StorageServerConnectionParameters.StoragePoolId,
											StorageServerConnectionParameters.StorageServerConnection.storage_type,
											new List<storage_server_connections>() { Connection })).ReturnValue);
			// An empty result dictionary passes validation, because only a non-empty result is
			// judged by the helper.
			if (returnValue.Count > 0 && !StorageHelperDirector.Instance[StorageServerConnectionParameters.StorageServerConnection.storage_type].IsConnectSucceeded(returnValue))
            {
				retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_CONNECTION_FAILED.ToString());
            }
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            Succeeded = Connect(Vds.vds_id);
        }

        protected bool Connect(int vdsId)
        {
			Dictionary<string, bool> returnValue = ((Dictionary<string, bool>)Backend.Instance.ResourceManager.RunVdsCommand(
									VDSCommandType.ConnectStorageServer,
									new ConnectStorageServerVDSCommandParameters(
										vdsId,
										StorageServerConnectionParameters.StoragePoolId,
										StorageServerConnectionParameters.StorageServerConnection.storage_type,
										new List<storage_server_connections>() { Connection })).ReturnValue);
			// Unlike validation, an empty result is not special-cased here; the helper alone
			// decides success.
			return StorageHelperDirector.Instance[StorageServerConnectionParameters.StorageServerConnection.storage_type].IsConnectSucceeded(returnValue);
        }
    }
}
