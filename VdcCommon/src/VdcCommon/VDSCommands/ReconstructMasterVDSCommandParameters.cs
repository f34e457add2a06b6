using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Rebuilds the master domain of a pool on a new domain, with the status of every domain.
    /// </summary>
    [DataContract]
    public class ReconstructMasterVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// domainsList is stored by reference, not copied. Nothing here checks that masterDomainId
        /// appears in it or that masterVersion differs from the current one. Unlike
        /// CreateStoragePool, no storage type is carried.
        /// </summary>
        public ReconstructMasterVDSCommandParameters(int vdsId, Guid storagePoolId, string storagePoolName, Guid masterDomainId, List<storage_pool_iso_map> domainsList, int masterVersion)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            StoragePoolName = storagePoolName;
            MasterDomainId = masterDomainId;
            DomainsList = domainsList;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public string StoragePoolName { get; private set; }

        [DataMember]
        public Guid MasterDomainId { get; private set; }

        [DataMember]
        public List<storage_pool_iso_map> DomainsList { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }
    }
}
