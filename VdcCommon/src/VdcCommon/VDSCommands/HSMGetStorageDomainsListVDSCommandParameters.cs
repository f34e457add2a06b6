using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists, through a host, the storage domains of a type (Guid.Empty pool: those in no pool).
    /// </summary>
    [DataContract]
    public class HSMGetStorageDomainsListVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// Unlike GetStorageDomainInfo, this goes through a host id rather than through the pool.
        /// Path is stored as given; null is not rejected here.
        /// </summary>
        public HSMGetStorageDomainsListVDSCommandParameters(int vdsId, Guid storagePoolId, StorageType storageType, StorageDomainType storageDomainType, string path)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            StorageType = storageType;
            StorageDomainType = storageDomainType;
            Path = path;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public StorageType StorageType { get; private set; }

        [DataMember]
        public StorageDomainType StorageDomainType { get; private set; }

        [DataMember]
        public string Path { get; private set; }
    }
}
