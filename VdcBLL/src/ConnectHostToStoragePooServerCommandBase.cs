/*
 * Works out which storage server connections a host needs for a storage pool and splits them into
 * three lists: the pool's own connections, its ISO domain's connections and its export domain's
 * connections. InitConnectionList fills all three lists and the two NeedToConnect flags. The
 * connect and disconnect commands that derive from this class then read those lists, together with
 * IsoType and ExportType, to choose the storage helper and the storage type for each host call.
 * InitConnectionList must run before any of these members are read, because until then the lists
 * are null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// Base class for connect / Disconnect operations of host from storage servers.
    /// The calss contains definitions for connecting specific storage pool's Iso/Export domains.
    /// The connection are available in this class and can be accessed by the derived classes.
    /// </summary>
    [InternalCommand]
    internal abstract class ConnectHostToStoragePooServerCommandBase : StorageHandlingCommandBase
    {
        /// <summary>
        /// The ISO and export lists stay null when the pool has no ISO or export domain whose
        /// status is Active or Unknown, so readers must check for null before counting.
        /// </summary>
        private List<storage_server_connections> _connections;
        private List<storage_server_connections> _isoConnections;
        private List<storage_server_connections> _exportConnections;

        /// <summary>
        /// Both default to NFS and are replaced by the storage type of the first matching domain.
        /// They choose the helper from StorageHelperDirector and the storage type that is sent with
        /// that list.
        /// </summary>
        private StorageType _isoType = StorageType.NFS;
        private StorageType _exportType = StorageType.NFS;

        internal ConnectHostToStoragePooServerCommandBase(StoragePoolParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// InitConnectionList sets this to true when the ISO list is non-empty; a derived command
        /// may later clear it if validation fails. The export flag below follows the same rule.
        /// </summary>
        private bool _needToConnectIso = false;
        protected bool NeedToConnectIso
        {
            get { return _needToConnectIso; }
            set { _needToConnectIso = value; }
        }
        private bool _needToConnectExport = false;
        protected bool NeedToConnectExport
        {
            get { return _needToConnectExport; }
            set { _needToConnectExport = value; }
        }

        protected List<storage_server_connections> Connections { get { return _connections; } }
        protected List<storage_server_connections> IsoConnections { get { return _isoConnections; } }
        protected List<storage_server_connections> ExportConnections { get { return _exportConnections; } }

        protected StorageType IsoType { get { return _isoType; } }
        protected StorageType ExportType { get { return _exportType; } }

        /// <summary>
        /// Initialization, fetches connections list according to the storage pool and initializes the ConnectionList calss member
        /// </summary>
        protected void InitConnectionList()
        {
            // Each call queries the database again, and only the first domain of each kind is used
            // afterwards.
            List<storage_domains> isoDomains = GetStorageDomainsByStoragePoolId(StorageDomainType.ISO);
            List<storage_domains> exportDomains = GetStorageDomainsByStoragePoolId(StorageDomainType.ImportExport);

            // Starts from every connection of the pool. Each ISO or export connection ends up
            // either in this set or in its own set, never in both, so no connection is sent to the
            // host twice.
            HashSet<storage_server_connections> masterConnectionToRemove =
                new HashSet<storage_server_connections>(DbFacade.Instance.GetStorageServerConnectionsByStoragePoolId(StoragePool.id));
            if (isoDomains.Count > 0)
            {
                _isoType = isoDomains[0].storage_type;

                HashSet<storage_server_connections> isoConnectionToRemove =
                    new HashSet<storage_server_connections>(StorageHelperDirector.Instance[IsoType].GetStorageServerConnectionsByDomain(isoDomains[0].StorageStaticData));

                // When the ISO type differs from the pool type, shared connections leave the
                // master set and are sent under the ISO type. For example, pool connections
                // {A,B,C} with ISCSI ISO connections {C,D} give master {A,B} and ISO {C,D}.
                if (_isoType != StoragePool.storage_pool_type)
                {
                    foreach (storage_server_connections connection in isoConnectionToRemove)
                    {
                        if (masterConnectionToRemove.Contains(connection))
                        {
                            masterConnectionToRemove.Remove(connection);
                        }
                    }
                }
                else
                {
                    // When the types match, shared connections stay in the master set. For
                    // example, master {A,B,C} and NFS ISO {C} leave the ISO set empty, so
                    // NeedToConnectIso becomes false.
                    foreach (storage_server_connections connection in masterConnectionToRemove)
                    {
                        if (isoConnectionToRemove.Contains(connection))
                        {
                            isoConnectionToRemove.Remove(connection);
                        }
                    }
                }
                _isoConnections = new List<storage_server_connections>(isoConnectionToRemove);
                NeedToConnectIso = _isoConnections.Count > 0;
            }

            if (exportDomains.Count > 0)
            {
                _exportType = exportDomains[0].storage_type;
                HashSet<storage_server_connections> exportConnectionToRemove =
                    new HashSet<storage_server_connections>(StorageHelperDirector.Instance[ExportType].GetStorageServerConnectionsByDomain(exportDomains[0].StorageStaticData));

                if (_exportType != StoragePool.storage_pool_type)
                {
                    foreach (storage_server_connections connection in exportConnectionToRemove)
                    {
                        if (masterConnectionToRemove.Contains(connection))
                        {
                            masterConnectionToRemove.Remove(connection);
                        }
                    }
                }
                else
                {
                    foreach (storage_server_connections connection in masterConnectionToRemove)
                    {
                        if (exportConnectionToRemove.Contains(connection))
                        {
                            exportConnectionToRemove.Remove(connection);
                        }
                    }

                }
                _exportConnections = new List<storage_server_connections>(exportConnectionToRemove);
                NeedToConnectExport = exportConnectionToRemove.Count > 0;
            }
            // This is built last because the ISO and export steps above may have removed members
            // from the master set.
            _connections = new List<storage_server_connections>(masterConnectionToRemove);
        }

        /// <summary>
        /// Validate and get storage domains of specifi type
        /// </summary>
        /// <param name="type">Storage domain type</param>
        /// <returns>A list of storage domains</returns>
        protected List<storage_domains> GetStorageDomainsByStoragePoolId(StorageDomainType type)
        {
            // Keeps only domains of the requested type whose status is Active or Unknown, in
            // database order; an empty result makes InitConnectionList skip that kind.
            List<storage_domains> domains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id);
            List<storage_domains> typedDomains = new List<storage_domains>();
            foreach (storage_domains sd in domains)
            {
                if (sd.storage_domain_type == type
                    && (sd.status == StorageDomainStatus.Active || sd.status == StorageDomainStatus.Unknown))
                {
                    typedDomains.Add(sd);
                }
            }
            return typedDomains;
        }
    }
}
