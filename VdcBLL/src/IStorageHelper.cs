/*
 * Declares storage connection operations: connecting or disconnecting a storage domain by storage
 * pool, by host id, or for a single LUN on a host, each returning a boolean. It also covers
 * handling of a removed domain, validating a host's connections for a pool, listing a domain's
 * server connections, and judging a connect result map of string keys to success flags.
 */
using System;
using System.Collections.Generic;
using VdcDAL;

namespace VdcBLL
{
    interface IStorageHelper
    {
        bool ConnectStorageToDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId);
        bool DisconnectStorageFromDomainByStoragePoolId(storage_domains storageDomain, Guid storagePoolId);

        bool ConnectStorageToDomainByVdsId(storage_domains storageDomain, int vdsId);
        bool DisconnectStorageFromDomainByVdsId(storage_domains storageDomain, int vdsId);


        bool ConnectStorageToLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun);
        bool DisconnectStorageFromLunByVdsId(storage_domains storageDomain, int vdsId, LUNs lun);

        bool StorageDomainRemoved(storage_domain_static storageDomain);

        bool ValidateStoragePoolConnectionsInHost(VDS vds, List<storage_server_connections> connections, Guid storagePoolId);

        List<storage_server_connections> GetStorageServerConnectionsByDomain(storage_domain_static storageDomain);

        bool IsConnectSucceeded(Dictionary<string, bool> returnValue);
    }
}
