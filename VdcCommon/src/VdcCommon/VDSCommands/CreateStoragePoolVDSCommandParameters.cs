using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a storage pool on a host from its domains.
    /// </summary>
    [DataContract]
    public class CreateStoragePoolVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// DomainsIdList is stored by reference, not copied. Nothing here checks that
        /// MasterDomainId is in it, or that it is non-null or free of duplicates. The storage type
        /// comes before the pool id, unlike the pool id order elsewhere.
        /// </summary>
        public CreateStoragePoolVDSCommandParameters(int vdsId, StorageType storageType, Guid storagePoolId, string storagePoolName, Guid masterDomainId, List<Guid> domainsIdList, int masterVersion)
            : base(vdsId)
        {
            StorageType = storageType;
            StoragePoolId = storagePoolId;
            StoragePoolName = storagePoolName;
            MasterDomainId = masterDomainId;
            DomainsIdList = domainsIdList;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public StorageType StorageType { get; private set; }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public string StoragePoolName { get; private set; }

        [DataMember]
        public Guid MasterDomainId { get; private set; }

        [DataMember]
        public List<Guid> DomainsIdList { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }
    }
}
