using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    /// <summary>
    /// This is a base implementation for the IStorageHelper interface.
    /// it holds a default implementation and needed operations for handling the provide functionality
    /// </summary>
    abstract class StorageHelperBase : IStorageHelper
    {
        protected abstract bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type);

        /// <summary>
        /// Connects a storage to domain by storage pool id. 
        /// The main action in this method is using the RunForSingleConnectionInHost method and pass the ConnectActiveStorageDomain action.
        /// </summary>
        /// <param name="storageDomain">The storage domain.</param>
        /// <param name="storagePoolId">The storage pool id.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool ConnectStorageToDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return RunForSingleConnectionInHost(storageDomain, storagePoolId, (int)VdcActionType.AddStorageServerConnection);
        }

        /// <summary>
        /// Runs the action of the given type in *single* host (SPM vds of the storage pool of the storage domain) 
        /// </summary>
        /// <param name="storageDomain">aStorage data</param>
        /// <param name="storagePoolId">the storage pool id</param>
        /// <param name="type">the VdcActionType to perform</param>
        /// <returns>True if the operation succeeded</returns>
        public bool RunForSingleConnectionInHost(storage_domains storageDomain, Guid storagePoolId, int type)
        {
            bool result = false;
            storage_pool sp = DbFacade.Instance.GetStoragePoolById(storagePoolId);
            // Without an SPM host on the pool there is nothing to run on, and the method returns
            // false.
            int vdsIdRef = (sp.spm_vds_id != null) ? sp.spm_vds_id.Value : -1;
            // The action runs only on the SPM host, not on every host of the pool.
            if (vdsIdRef != -1)
                result = RunConnectionStorageToDomain(storageDomain, vdsIdRef, type);
            return result;
        }

        /// <summary>
        /// Disconnects a storage from a domain by the storage pool id. 
        /// The main action in this methos is using the RunForSingleConnectionInHost and pass DisconnectActiveStorageDomain action.
        /// </summary>
        /// <param name="storageDomain">The storage domain.</param>
        /// <param name="storagePoolId">The storage pool id.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool DisconnectStorageFromDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId)
        {
            return RunForSingleConnectionInHost(storageDomain, storagePoolId, (int)VdcActionType.RemoveStorageServerConnection);
        }

        /// <summary>
        /// Runs the storage server connection action in all hosts of a given pool.
        /// </summary>
        /// <param name="type">The storage server connection action to run</param>
        /// <param name="vds">The vds</param>
        protected void RunForAllConnectionsInPool(VdcActionType type, VDS vds)
        {
            storage_pool sp = DbFacade.Instance.GetStoragePoolById(vds.storage_pool_id);
            // An uninitialized pool is skipped, and no connection action runs for it.
            if (sp.status != StoragePoolStatus.Uninitialized)
            {
                List<storage_server_connections> connections = DbFacade.Instance.GetStorageServerConnectionsByStoragePoolId(vds.storage_pool_id);
                foreach (storage_server_connections storageConnection in connections)
                    Backend.Instance.RunAction(type, new StorageServerConnectionParametersBase(storageConnection, vds.vds_id));
            }
        }

        /// <summary>
        /// Runs the connection storage to domain.
        /// This is a virtual method with a default implementation
        /// </summary>
        /// <param name="storageDomain">The storage domain.</param>
        /// <param name="vdsId">The VDS id.</param>
        /// <param name="type">The type.</param>
        /// <param name="lun">The lun.</param>
        /// <returns>True if succeeded</returns>
        protected virtual bool RunConnectionStorageToDomain(storage_domains storageDomain, int vdsId, int type, LUNs lun)
        {
            //This method should be overriden. should not be called for this method.
            return true;
        }

        /// <summary>
        /// Connects a storage to domain by specified host id.
        /// </summary>
        /// <param name="storageDomain">The storage domain.</param>
        /// <param name="vdsId">The VDS id.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool ConnectStorageToDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VdcActionType.AddStorageServerConnection);
        }

        /// <summary>
        /// Disconnects a storage from a domain by VDS id
        /// </summary>
        /// <param name="storageDomain">The storage domain.</param>
        /// <param name="vdsId">The VDS id.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool DisconnectStorageFromDomainByVdsId(storage_domains storageDomain, int vdsId)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VdcActionType.RemoveStorageServerConnection);
        }

        /// <summary>
        /// Connects the storage to the given lun
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        /// <param name="vdsId">The host id.</param>
        /// <param name="lun">The lun.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool ConnectStorageToLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VdcActionType.AddStorageServerConnection, lun);
        }

        /// <summary>
        /// Disconnects the specified storage from the given lun
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        /// <param name="vdsId">The host id.</param>
        /// <param name="lun">The lun.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool DisconnectStorageFromLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun)
        {
            return RunConnectionStorageToDomain(storageDomain, vdsId, (int)VdcActionType.RemoveStorageServerConnection, lun);
        }

        /// <summary>
        /// Removes the storage domain
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        /// <returns>True if succeeded</returns>
        public virtual bool StorageDomainRemoved(storage_domain_static storageDomain)
        {
            // The default has nothing to clean up and always reports success.
            return true;
        }

        /// <summary>
        /// Validates connections in VDS are exist in DB
        /// </summary>
        /// <param name="vds">The vds id</param>
        /// <param name="connections">The connections to validate in breaker.</param>
        /// <param name="storagePoolId">The storage pool id.</param>
        /// <returns>True if all the connections are valid</returns>
        public virtual bool ValidateStoragePoolConnectionsInHost(VDS vds, List<storage_server_connections> connections, Guid storagePoolId)
        {
            // The default accepts every connection without asking the host.
            return true;
        }

        /// <summary>
        /// Gets the storage server connections of the given storage by the storage connection
        /// </summary>
        /// <param name="storageDomain">The storage.</param>
        public virtual List<storage_server_connections> GetStorageServerConnectionsByDomain(storage_domain_static storageDomain)
        {
            // The default yields an empty list, which InitConnectionList treats as having no
            // domain connections to add.
            return new List<storage_server_connections>();
        }

        public virtual bool IsConnectSucceeded(Dictionary<string, bool> returnValue)
        {
            return true;
        }
    }
}
