/*
 * Wraps Frontend queries and actions for storage domains, data centers (storage pools), storage
 * server connections and compatibility versions, so derived cmdlets can fetch them as raw objects
 * or write them to the pipeline as CLI wrapper objects. Each query helper checks that the result
 * is non-null, succeeded and carries a return value before casting it. Otherwise it returns null
 * or an empty list, or calls ThrowError when the caller passes ThrowErrorOnFailure. Write* methods
 * build on the Get* helpers, so a lookup and the writer that uses it share one failure flag.
 * Adding an NFS domain runs three actions in order: connect or create the server connection on the
 * host, add the domain, then disconnect that connection. CLISystemStatistics is a separate
 * read-only holder of total and active counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static CalvaRix.Infrastructure.Factory;
using VdcAction = VdcCommon.VdcAction;
using VdcQuery = VdcCommon.VdcQueries;
using VdcDAL;
using Frontend = VdcFrontend.Frontend;

namespace CalvaRix
{
    /// <summary>
    /// Immutable snapshot of paired total and active counts, set once in the constructor and
    /// exposed only through getters.
    /// </summary>
    public class CLISystemStatistics : CLIObject
    {
        readonly int _totalVms;
        readonly int _activeVms;
        /// <summary>
        /// The Vds counts are the values the TotalHosts and ActiveHosts properties return.
        /// </summary>
        readonly int _totalVds;
        readonly int _activeVds;
        readonly int _totalUsers;
        readonly int _activeUsers;
        readonly int _totalStorageDomains;
        readonly int _activeStorageDomains;

        public CLISystemStatistics(int totalVms, int activeVms, int totalVds, int activeVds, int totalUsers,
                                   int activeUsers,
                                   int totalStorageDomains, int aciveStorageDomains)
        {
            _totalVms = totalVms;
            _activeVms = activeVms;
            _totalVds = totalVds;
            _activeVds = activeVds;
            _totalUsers = totalUsers;
            _activeUsers = activeUsers;
            _totalStorageDomains = totalStorageDomains;
            // The parameter aciveStorageDomains becomes the value of ActiveStorageDomains.
            _activeStorageDomains = aciveStorageDomains;
        }

        public int TotalVms { get { return _totalVms; } }
        public int ActiveVms { get { return _activeVms; } }
        public int TotalHosts { get { return _totalVds; } }
        public int ActiveHosts { get { return _activeVds; } }
        public int TotalUsers { get { return _totalUsers; } }
        public int ActiveUsers { get { return _activeUsers; } }
        public int TotalStorageDomains { get { return _totalStorageDomains; } }
        public int ActiveStorageDomains { get { return _activeStorageDomains; } }
    }

    public abstract class PSStorage : PSCmdlet
    {
        /// <summary>
        /// Static, so callers without a cmdlet instance can use it, such as
        /// GetStorageDomainByDataCenter. A failed or empty query gives a new empty list, never
        /// null, so callers can enumerate the result directly.
        /// </summary>
        protected static List<storage_domains> GetAllStorageDomainsByDataCenter(Guid DataCenterId)
        {
            var result = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStorageDomainsByStoragePoolId,
                                                       new VdcQuery.StoragePoolQueryParametersBase(DataCenterId));
            if (result != null && result.Succeeded && result.ReturnValue != null)
            {
                return (List<storage_domains>) result.ReturnValue;
            }
            return new List<storage_domains>();
        }

        /// <summary>
        /// Returns null on failure even when ThrowErrorOnFailure is set, so callers still need
        /// their own null check.
        /// </summary>
        protected storage_domains GetStorageDomainById(Guid StorageDomainId, bool ThrowErrorOnFailure)
        {
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStorageDomainById,
                                              new VdcQuery.StorageDomainQueryParametersBase(StorageDomainId));
            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                return (storage_domains)returnValue.ReturnValue;
            }
            if (ThrowErrorOnFailure)
            {
                ThrowError(string.Format("StorageDomain with id {0} not exist.", StorageDomainId), System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        /// <summary>
        /// Lists every data center by running the generic Search query with the "DataCenter:" text
        /// and the StoragePool search type. The search returns a list of IVdcQueryable, and each
        /// entry is cast to storage_pool. A failed search gives an empty list.
        /// </summary>
        protected List<storage_pool> GetAllStoragePools()
        {
            var result = new List<storage_pool>();
            var param = new VdcQuery.SearchParameters("DataCenter:", VdcCommon.Interfaces.SearchType.StoragePool);
            var returnValue = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.Search, param);

            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                foreach (IVdcQueryable vdcQueryable in (List<IVdcQueryable>) returnValue.ReturnValue)
                {
                    result.Add((storage_pool) vdcQueryable);
                }
            }

            return result;
        }

        protected void WriteStoragePoolById(Guid DataCenterId, bool ThrowErrorOnFailure)
        {
            // There is no by-id query here, so all pools are fetched and filtered in memory. The
            // cost grows with the number of data centers.
            var storagePool = GetAllStoragePools().FirstOrDefault(a => a.id == DataCenterId);
            // When the id is missing and ThrowErrorOnFailure is false, nothing is written.
            if (storagePool == null)
            {
                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("DataCenter id {0} not exist.", DataCenterId), System.Management.Automation.ErrorCategory.ObjectNotFound);
                    return;
                }
                return;
            }
            WriteObject(new CLIDataCenter(storagePool));
        }

        /// <summary>
        /// A storage domain can belong to several data centers, so each pool returned is written as
        /// its own CLIDataCenter.
        /// </summary>
        protected void WriteStoragePoolByStorageDomainId(Guid StorageDomainId, bool ThrowErrorOnFailure)
        {
            var result = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStoragePoolsByStorageDomainId,
                                                       new VdcQuery.StorageDomainQueryParametersBase(StorageDomainId));
            // An empty list counts as a failure, the same as a failed query.
            if (result != null && result.Succeeded && result.ReturnValue != null && ((List<storage_pool>)result.ReturnValue).Count > 0)
            {
                foreach (storage_pool dataCenter in (List<storage_pool>)result.ReturnValue)
                {
                    WriteObject(new CLIDataCenter(dataCenter));
                }
            }
            else if (ThrowErrorOnFailure)
            {
                // Reports an invalid argument rather than ObjectNotFound, with null as the second
                // argument.
                ThrowErrorInvalidArgument(string.Format("Cannot find any DataCenter by StorageDomainId {0}.", StorageDomainId), null);
            }
        }

        /// <summary>
        /// Uses the same query as GetAllStorageDomainsByDataCenter but keeps only each domain's
        /// StorageStaticData.
        /// </summary>
        protected static List<storage_domain_static> GetStorageDomainsListByPoolId(Guid storagePoolId)
        {
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStorageDomainsByStoragePoolId,
                                              new VdcQuery.StoragePoolQueryParametersBase(storagePoolId));

            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                var storageDomains = (List<storage_domains>)returnValue.ReturnValue;
                return storageDomains.Select(a => a.StorageStaticData).ToList();
            }

            return new List<storage_domain_static>();
        }     

        /// <summary>
        /// Connects an existing server connection to the host. AddNfsStorageDomain uses it when
        /// importing a domain that already exists.
        /// </summary>
        protected VdcAction::VdcReturnValueBase ConnectStorageToHost(int HostId, storage_server_connections storage_server_connections)
        {
            return RunAction(VdcAction.VdcActionType.ConnectStorageToVds,
                     new VdcAction::StorageServerConnectionParametersBase(storage_server_connections, HostId));
        }

        /// <summary>
        /// Registers a new server connection on the host. On success ActionReturnValue may hold a
        /// string, which AddNfsStorageDomain copies into the domain's storage field.
        /// </summary>
        protected VdcAction::VdcReturnValueBase CreateNewNfsConnection(int HostId, storage_server_connections storage_server_connections)
        {
            return RunAction(VdcAction.VdcActionType.AddStorageServerConnection,
                     new VdcAction::StorageServerConnectionParametersBase(storage_server_connections, HostId));
        }

        /// <summary>
        /// Collapses the action result to a bool, so callers learn only whether the disconnect
        /// succeeded, not why it failed.
        /// </summary>
        protected bool DisconnectStorageFromHost(storage_server_connections storage_server_connections, int VdsId)
        {
            var returnValue = RunAction(VdcAction.VdcActionType.RemoveStorageServerConnection, new VdcAction::StorageServerConnectionParametersBase(storage_server_connections, VdsId));
            return returnValue != null && returnValue.Succeeded;
        }

        /// <summary>
        /// The flag chooses between importing an existing SAN domain and creating a new one. An
        /// empty LUN list is sent as null, the same as a missing list.
        /// </summary>
        protected VdcAction::VdcReturnValueBase AddISCSIorFCPStorageDomain(int HostId, List<string> LunIdList, storage_domain_static storage_domain_static, bool AddExistingStorageDomain)
        {
            return RunAction(AddExistingStorageDomain ? VdcAction.VdcActionType.AddExistingSANStorageDomain : VdcAction.VdcActionType.AddSANStorageDomain,
                     new VdcAction::AddSANStorageDomainParameters(storage_domain_static) { VdsId = HostId, LunIds = (LunIdList != null && LunIdList.Count > 0) ? LunIdList : null });
        }

        protected VdcAction::VdcReturnValueBase AddNfsStorageDomain(string Storage, int HostId, storage_domain_static storage_domain_static, bool AddExistingStorageDomain)
        {
            // The NFS connection carries only the Storage path and the NFS type, with every other
            // field set to an empty string.
            var connection = new storage_server_connections(Storage, string.Empty, string.Empty, string.Empty, (int)StorageType.NFS, string.Empty, string.Empty, string.Empty);
            // The first step must succeed before the domain action runs. If it fails, the method
            // returns null and runs neither the add nor the disconnect.
            var result = AddExistingStorageDomain ? ConnectStorageToHost(HostId, connection) : CreateNewNfsConnection(HostId, connection);
            if (result != null && result.Succeeded)
            {
                // Only a newly created connection rewrites the domain's storage field, using the
                // string the create action returned. An existing domain keeps the value the caller
                // set.
                if (result.ActionReturnValue != null && !AddExistingStorageDomain)
                {
                    storage_domain_static.storage = (string)result.ActionReturnValue;
                }
                var returnValue = RunAction(AddExistingStorageDomain ? VdcAction.VdcActionType.AddExistingNFSStorageDomain : VdcAction.VdcActionType.AddNFSStorageDomain,
                              new VdcAction::StorageDomainManagementParameter(storage_domain_static) { VdsId = HostId });

                // The disconnect runs whatever the add action returned, and a failed disconnect
                // only writes a warning. The add result is still returned to the caller.
                if (!DisconnectStorageFromHost(connection, HostId))
                {
                    WriteWarning(string.Format("Failed disconnecting host id {0} from NFSMountPoint {1}!", HostId, Storage));
                }
                return returnValue;
            }
            return null;
        }

        /// <summary>
        /// Uses the id-only query, so the domain is written once for every data center entry
        /// returned, with no pool filter.
        /// </summary>
        protected void WriteStorageDomainFromAllDataCentersById(Guid storageDomainId, bool ThrowErrorOnFailure)
        {
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStorageDomainListById,
                                              new VdcQuery.StorageDomainQueryParametersBase(storageDomainId));

            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null &&
                ((List<storage_domains>)returnValue.ReturnValue).Count > 0)
            {
                foreach (storage_domains domain in (List<storage_domains>)returnValue.ReturnValue)
                {
                    WriteObject(new CLIStorageDomain(domain));
                }
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowError(string.Format("There is no Storage Domains with id {0}.", storageDomainId), System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
        }

        /// <summary>
        /// Filters the pool's full domain list in memory and returns null when the id is not among
        /// them.
        /// </summary>
        internal static storage_domains GetStorageDomainByDataCenter(Guid storageDomainId, Guid PoolId)
        {
            return GetAllStorageDomainsByDataCenter(PoolId).FirstOrDefault(a => a.id == storageDomainId);
        }

        /// <summary>
        /// Unlike WriteStorageDomainById, the match must lie inside the given data center. The same
        /// domain id in another pool is reported as not found.
        /// </summary>
        protected void WriteStorageDomain(Guid storageDomainId, Guid PoolId, bool ThrowErrorOnFailure)
        {
            var result = GetStorageDomainByDataCenter(storageDomainId, PoolId);
            if (result != null)
            {
                WriteObject(new CLIStorageDomain(result));
            }
            else
            {
                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("Storage Domain id {0}, DataCenter id {1} not exist.", storageDomainId, PoolId), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
            }
        }

        protected void WriteStorageDomainByDataCenterId(Guid DataCenterId, bool ThrowErrorOnFailure)
        {
            var storages = GetAllStorageDomainsByDataCenter(DataCenterId);
            // The null test never fires, because GetAllStorageDomainsByDataCenter returns an empty
            // list. The empty list then makes the loop below write nothing.
            if (storages == null || storages.Count == 0)
            {
                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("There is no Storage Domains in DataCenter id {0}.", DataCenterId), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
            }
            foreach (var storage in storages)
            {
                WriteObject(new CLIStorageDomain(storage));
            }
        }

        /// <summary>
        /// Passes the flag down, so any error report comes from GetDataCenterById. A null result
        /// with the flag off writes nothing.
        /// </summary>
        protected void WriteDataCenter(Guid dataCenterId, bool ThrowErrorOnFailure)
        {
            var dataCenter = GetCliDataCenterById(dataCenterId, ThrowErrorOnFailure);
            if (dataCenter != null)
            {
                WriteObject(dataCenter);
            }
        }

        /// <summary>
        /// Static, so it can be called without a cmdlet instance.
        /// </summary>
        internal static CLIDataCenter GetCliDataCenterById(Guid dataCenterId, bool ThrowErrorOnFailure)
        {
            // Returns null when the lookup returns null without throwing.
            var dataCenter = GetDataCenterById(dataCenterId, ThrowErrorOnFailure);
            return dataCenter == null ? null : new CLIDataCenter(dataCenter);
        }

        protected void WriteStorageServerConnection(string storageServerConnectionId)
        {
            var result =
                VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStorageServerConnectionById,
                                              new VdcQuery.StorageServerConnectionQueryParametersBase(storageServerConnectionId));
            // Only Succeeded is checked, not ReturnValue. A successful query with a null value
            // still reaches the cast and the CLIStorageServerConnection constructor.
            if (result != null && result.Succeeded)
            {
                WriteObject(new CLIStorageServerConnection((storage_server_connections)result.ReturnValue));
            }
        }

        protected void WriteAllStorageDomains()
        {
            // Lists every storage domain through RunSearch with the "storage:" text. Each
            // IVdcQueryable result is cast to storage_domains and written.
            var result = RunSearch(VdcCommon.Interfaces.SearchType.StorageDomain, "storage:");
            if (result != null && result.Succeeded && result.ReturnValue != null)
            {
                ((List<IVdcQueryable>)result.ReturnValue).ForEach(a => WriteObject(new CLIStorageDomain((storage_domains)a)));
            }
        }

        protected void WriteStorageDomainById(Guid StorageDomainId, bool ThrowErrorOnFailure)
        {
            var result = GetStorageDomainById(StorageDomainId, ThrowErrorOnFailure);
            if (result == null)
            {
                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("Cannot find Storage Domain with id {0}.", StorageDomainId), System.Management.Automation.ErrorCategory.ObjectNotFound);
                    return;
                }
            }
            // Reached both on success and when the lookup returned null with the flag off. In the
            // second case nothing is written.
            if (result != null)
            {
                WriteObject(new CLIStorageDomain(result));
            }
        }

        /// <summary>
        /// A null DataCenterId is passed as StoragePoolId and also selects the error message with
        /// no id. A successful query that returns an empty list counts as a failure.
        /// </summary>
        protected List<Version> GetDataCenterCompatibilityVersions(Guid? DataCenterId, bool ThrowErrorOnFailure)
        {
            var returnValue = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetAvailableStoragePoolVersions
                , new VdcQuery.GetAvailableStoragePoolVersionsParameters { StoragePoolId = DataCenterId });
            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null
                && ((List<Version>)returnValue.ReturnValue).Count > 0)
            {
                return (List<Version>)returnValue.ReturnValue;
            }
            if (ThrowErrorOnFailure)
            {
                if (DataCenterId.HasValue)
                {
                    ThrowError(String.Format("Cannot find any Data Center Compatibility Version for Data Center with id {0}.", DataCenterId.Value), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
                else
                {
                    ThrowError(String.Format("Cannot find any Data Center Compatibility Version."), 
                        System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
            }

            // Null, not an empty list, signals failure. WriteDataCenterCompatibilityVersions turns
            // it into an empty list before looping.
            return null;
        }

        protected void WriteDataCenterCompatibilityVersions(Guid? DataCenterId, bool ThrowErrorOnFailure)
        {
            var versions = GetDataCenterCompatibilityVersions(DataCenterId, ThrowErrorOnFailure);
            // Writes one CLICompatibilityVersion for each version, in the order the query returned
            // them.
            foreach (var version in ( versions ?? new List<Version>()))
            {
                WriteObject(new CLICompatibilityVersion(version));
            }

        }

        /// <summary>
        /// Being static, it has no cmdlet of its own to report through.
        /// </summary>
        protected static storage_pool GetDataCenterById(Guid DataCenterId, bool ThrowErrorOnFailure)
        {
            var result = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetStoragePoolById,
                                                       new VdcQuery.StoragePoolQueryParametersBase(DataCenterId));
            if (result != null && result.Succeeded && result.ReturnValue != null)
            {
                return (storage_pool)result.ReturnValue;
            }

            if (ThrowErrorOnFailure)
            {
                // Reports the error through BasePSCmdletBroker.GetInstance() instead of the
                // instance ThrowError used by the non-static helpers.
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Cannot find DataCenter with id {0}.", DataCenterId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
            return null;
        }

    }
}
