/*
 * Storage helper for NFS, where each domain has a single connection whose id is the domain's
 * storage field. Connect and disconnect requests run a backend action for that connection.
 * Validation asks the host about the given connections and passes only if every reply entry is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcCommon;

namespace VdcBLL
{
    /// <summary>
    /// NFS Storage based actual concrete implementation of the IStorageHelper interface
    /// </summary>
    class NFSStorageHelper : StorageHelperBase
    {
        protected override bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type)
        {
            bool result = false;
            // The domain's storage field is used as the connection id. When no matching row
            // exists, the method returns false without running any action.
            storage_server_connections dbConn = DbFacade.Instance.GetStorageServerConnectionById(storageDomain.storage);
            if (dbConn != null)
                result = Backend.Instance.RunAction((VdcActionType)type, new StorageServerConnectionParametersBase(dbConn, vdsId)).Succeeded;
            return result;
        }

        public override bool ValidateStoragePoolConnectionsInHost(VDS vds, List<storage_server_connections> connections, Guid storagePoolId)
        {
            // The storage type sent is always NFS, whatever list is passed. An empty reply
            // dictionary passes, because All is true on an empty sequence.
            Dictionary<string, bool> failedConnections = (Dictionary<string, bool>)Backend.Instance.ResourceManager.RunVdsCommand(
                                                                 VDSCommandType.ValidateStorageServerConnection,
                                                                 new ConnectStorageServerVDSCommandParameters(vds.vds_id, storagePoolId, StorageType.NFS, connections)).ReturnValue;
            return IsConnectSucceeded(failedConnections);
        }

        public override bool IsConnectSucceeded(Dictionary<string, bool> returnValue)
        {
            return returnValue.All(a => a.Value);
        }

        public override List<storage_server_connections> GetStorageServerConnectionsByDomain(storage_domain_static storageDomain)
        {
            // In a NFS(Local) storage domain each domain has a single connection associated with it
            return new List<storage_server_connections>() { DbFacade.Instance.GetStorageServerConnectionById(storageDomain.storage) };
        }
    }
}
