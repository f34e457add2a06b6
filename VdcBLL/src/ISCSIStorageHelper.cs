using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcCommon;

namespace VdcBLL
{
    /// <summary>
    /// ISCSI Storage based actual concrete implementation of the IStorageHelper interface
    /// </summary>
    class ISCSIStorageHelper : StorageHelperBase
    {
        protected override bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type)
        {
            // A null LUN means the whole volume group of the domain is used.
            return RunConnectionStorageToDomain(storageDomain, vdsId, type, null);
        }
        /// <summary>
        /// Connect/Disconnect storage to a specific host.
        /// 
        /// In ISCSI case the operation is done on VG Level.
        /// We make a first serach on VG, after that we iterate over all the controllers and find a specific Lun.
        /// As the host may be connected to a subset of the lun we need to make sure we do not fail in the disconnect process.
        /// The disconnect operation occurs if there are no lun left to connect to on this VG for the given host
        /// 
        /// </summary>
        protected override bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type, LUNs lun)
        {
            bool result = true;
            List<storage_server_connections> connections = ( lun == null? DbFacade.Instance.GetStorageServerConnectionsByVolumeGroup(storageDomain.storage) : lun.LunConnections);
            if (connections.Count > 0)
            {
                // Disconnect first drops connections still needed by LUNs outside this volume
                // group or LUN, so other domains keep their paths.
                if (type == (int)VDSCommandType.DisconnectStorageServer)
                    connections = FilterConnectionsUsedByOthers(connections, storageDomain.storage, (lun != null ? lun.LUN_id : string.Empty));
                result = Backend.Instance.ResourceManager.RunVdsCommand(
                                                (VDSCommandType)type,
                                                new ConnectStorageServerVDSCommandParameters(vdsId, storageDomain.storage_pool_id ?? Guid.Empty, StorageType.ISCSI, connections)).Succeeded;
            }
            return result;
        }

        /// <summary>
        /// Filters out only connections not used by VDSs in other storage pools.
        /// </summary>
        /// <param name="connections">The connections to filter</param>
        /// <param name="vgId">The VG id.</param>
        /// <returns>List of filtered connections</returns>
        private List<storage_server_connections> FilterConnectionsUsedByOthers(List<storage_server_connections> connections, string vgId)
        {
            return FilterConnectionsUsedByOthers(connections, vgId, string.Empty);
        }

        /// <summary>
        /// Filters the connections used by others.
        /// </summary>
        /// <param name="connections">The connections to filter</param>
        /// <param name="vgId">The vg id.</param>
        /// <param name="lunId">The lun id.</param>
        /// <returns>List of filtered connections</returns>
        private List<storage_server_connections> FilterConnectionsUsedByOthers(List<storage_server_connections> connections, string vgId, string lunId)
        {
            // An empty LUN id means every LUN of the volume group counts as local; otherwise only
            // that one LUN does.
            IEnumerable<string> lunsInVq = (lunId == string.Empty
                                                ? DbFacade.Instance.GetLunsByVGId(vgId).Select(a => a.LUN_id)
                                                : new List<string>() { lunId });
            List<storage_server_connections> connectionsToFilter = new List<storage_server_connections>();
            foreach (storage_server_connections conn in connections)
            {
                // A connection is kept out when any LUN reached through it is not in the local
                // set; for example, a connection serving LUNs A and B, with only A local, is not
                // disconnected or removed.
                if ((from l in DbFacade.Instance.GetLunsByStorageServerConnection(conn.id)
                     select l.LUN_id).Except(lunsInVq).Count() > 0)
                    connectionsToFilter.Add(conn);
            }
            return connections.Except(connectionsToFilter).ToList();
        }

        public override bool ValidateStoragePoolConnectionsInHost(VDS vds, List<storage_server_connections> connections, Guid storagePoolId)
        {
            if (connections.Count > 0)
            {
                Dictionary<string, bool> failedConnections = (Dictionary<string, bool>)Backend.Instance.ResourceManager.RunVdsCommand(
                                                                    VDSCommandType.ValidateStorageServerConnection,
                                                                    new ConnectStorageServerVDSCommandParameters(vds.vds_id, storagePoolId, StorageType.ISCSI, connections)).ReturnValue;
                return IsConnectSucceeded(failedConnections);
            }
            return true;
        }

        public override bool IsConnectSucceeded(Dictionary<string, bool> returnValue)
        {
            // A failed connection is tolerated as long as each of its LUNs still has at least one
            // path that did not fail.
            List<string> failedToConnect = returnValue.Where(a => !a.Value).Select(a => a.Key).ToList();
            foreach (string connection in failedToConnect)
            {
                List<LUNs> luns = DbFacade.Instance.GetLunsByStorageServerConnection(connection);
                foreach(LUNs lun in luns)
                    if ((DbFacade.Instance.GetLunsStorageMapByLunId(lun.LUN_id).Select(a => a.storage_server_connection)).Except(failedToConnect).Count() == 0)
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the storage domain
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        /// <returns>True if succeeded</returns>
        public override bool StorageDomainRemoved(storage_domain_static storageDomain)
        {
            // Connections are read before the LUNs are removed, since the volume group lookup may
            // depend on the LUN records.
            List<storage_server_connections> connections =  DbFacade.Instance.GetStorageServerConnectionsByVolumeGroup(storageDomain.storage);
            List<LUNs> luns = DbFacade.Instance.GetLunsByVGId(storageDomain.storage);
            if (luns.Count > 0)
            {
                foreach (LUNs lun in luns)
                {
                    DbFacade.Instance.RemoveLun(lun.LUN_id);
                }
            }
            if (connections.Count > 0)
            {
                // Only connections that serve no LUN outside this volume group are deleted.
                connections = FilterConnectionsUsedByOthers(connections, storageDomain.storage);
                foreach (storage_server_connections connection in connections)
                {
                    DbFacade.Instance.RemoveStorageServerConnection(connection.id);
                }
            }
            return true;
        }

        /// <summary>
        /// The overrides below pass VDSCommandType values instead of VdcActionType, matching how
        /// RunConnectionStorageToDomain casts them.
        /// </summary>
        public override bool ConnectStorageToDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return RunForSingleConnectionInHost(storageDomain, storagePoolId, (int)VDSCommandType.ConnectStorageServer);
        }

        public override bool DisconnectStorageFromDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return RunForSingleConnectionInHost(storageDomain, storagePoolId, (int)VDSCommandType.DisconnectStorageServer);
        }

        public override bool ConnectStorageToDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VDSCommandType.ConnectStorageServer);
        }

        public override bool DisconnectStorageFromDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VDSCommandType.DisconnectStorageServer);
        }

        public override bool ConnectStorageToLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VDSCommandType.ConnectStorageServer, lun);
        }

        public override bool DisconnectStorageFromLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VDSCommandType.DisconnectStorageServer, lun);
        }

        public override List<storage_server_connections> GetStorageServerConnectionsByDomain(storage_domain_static storageDomain)
        {
            return DbFacade.Instance.GetStorageServerConnectionsByVolumeGroup(storageDomain.storage);
        }
    }
}
