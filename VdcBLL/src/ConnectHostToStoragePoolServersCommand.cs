/*
 * Connects one host to every storage server its storage pool needs. CanDoAction checks the pool
 * and the host, fills the connection lists, and validates them on the host unless SuppressCheck is
 * set. If the pool's own connections fail validation, the command is rejected. If the ISO or
 * export connections fail, their connect flags are only switched off. ExecuteCommand then sends
 * one connect call per list, using the lists that CanDoAction prepared. Only the pool's own
 * connections decide Succeeded.
 */
using System.Collections.Generic;
using VdcBLL;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcUtils;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// The command connects all the storage servers of a storage pool.
    /// </summary>
    [InternalCommand]
    internal class ConnectHostToStoragePoolServersCommand : ConnectHostToStoragePooServerCommandBase
    {
        internal ConnectHostToStoragePoolServersCommand(StoragePoolParametersBase parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }

        protected override void ExecuteCommand()
        {
            // ISO and export failures are only logged, so a host can succeed here even while its
            // ISO or export domain stays unreachable.
            Succeeded = ConnectStorageServer(StoragePool.storage_pool_type, Connections);
            if (NeedToConnectIso && !ConnectStorageServer(IsoType, IsoConnections))
                QLogger.Instance.InfoFormat(
                  "Failed to connect host {0} to StoragePool {1} Iso domain/s connections",
                  Vds.vds_name, StoragePool.name);
            if(NeedToConnectExport && !ConnectStorageServer(ExportType, ExportConnections))
                QLogger.Instance.InfoFormat(
                  "Failed to connect host {0} to StoragePool {1} Export domain/s connections",
                  Vds.vds_name, StoragePool.name);
        }

        protected override bool CanDoAction()
        {
            // Short-circuit order means InitConnectionList runs only after the pool, its status
            // and the host have all passed their checks.
            bool returnValue =CheckStoragePool() && CheckStoragePoolStatusNotEqual(StoragePoolStatus.Uninitialized) && InitializeVds();
            if (returnValue)
            {
                InitConnectionList(); //Init connections
                // With SuppressCheck set, no validation call reaches the host and the
                // NeedToConnect flags keep the values InitConnectionList gave them.
                if (!(Parameters as StoragePoolParametersBase).SuppressCheck)
                {
                    //Only validate connection in VDS have same connections as StoragePool
                    if (!ValidConnection(StoragePool.storage_pool_type, Connections))
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_CONNECT_TO_SHARED_DOMAIN_OTHER_POOL.ToString());
                        returnValue = false;
                    }
                    else
                    {
                        if (IsoConnections != null && IsoConnections.Count > 0)
                        {
                            // This overwrites the flag that InitConnectionList set, so an ISO list
                            // that fails validation is left out of ExecuteCommand without failing
                            // the command.
                            NeedToConnectIso = ValidConnection(IsoType, IsoConnections);
                            if (!NeedToConnectIso)
                            {
                                QLogger.Instance.InfoFormat(
                                  "Failed to validated connections for host {0} to StoragePool {1} Iso domain/s connections",
                                  Vds.vds_name, StoragePool.name);
                            }
                        }
                        if (ExportConnections != null && ExportConnections.Count > 0)
                        {
                            NeedToConnectExport = ValidConnection(ExportType, ExportConnections);
                            if (!NeedToConnectExport)
                            {
                                QLogger.Instance.InfoFormat(
                                  "Failed to validated connections for host {0} to StoragePool {1} Export domain/s connections",
                                  Vds.vds_name, StoragePool.name);
                            }
                        }        
                    }
                }
            }
            return returnValue;
        }

        protected bool ConnectStorageServer(StorageType type, List<storage_server_connections> connections)
        {
            bool retVal = true;
            // A null or empty list returns true without calling the host, which is why the pool's
            // own list can be passed unconditionally.
            if (connections != null && connections.Count > 0)
            {
                Dictionary<string, bool> failedConnections = (Dictionary<string, bool>)Backend.Instance.ResourceManager.RunVdsCommand(
                                                       VDSCommandType.ConnectStorageServer,
                                                       new ConnectStorageServerVDSCommandParameters(Vds.vds_id, StoragePool.id, type, connections)).ReturnValue;

                // The host's reply maps connection ids to success values, and the type's helper
                // judges it: NFS requires every entry to be true.
                retVal = StorageHelperDirector.Instance[type].IsConnectSucceeded(failedConnections);
                QLogger.Instance.InfoFormat("Host {0} storage connection was {1} ", Vds.vds_name,
                                                         retVal ? "succeeded" : "failed");
            }
            return retVal;
        }

        protected bool ValidConnection(StorageType type, List<storage_server_connections> connections)
        {
            // A null list counts as invalid and an empty list as valid without a host call;
            // otherwise the type's helper decides.
            return connections != null && (connections.Count == 0 || StorageHelperDirector.Instance[type].ValidateStoragePoolConnectionsInHost(Vds, connections, StoragePool.id));
        }
    }
}
