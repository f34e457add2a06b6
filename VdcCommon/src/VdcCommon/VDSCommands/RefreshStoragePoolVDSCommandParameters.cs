using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Makes a host read a storage pool again from its master domain.
    /// </summary>
    [DataContract]
    public class RefreshStoragePoolVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The master domain property here is MasterStorageDomainId, not MasterDomainId as in the
        /// connect and reconstruct parameters, so code that reads it by name must use this one.
        /// </summary>
        public RefreshStoragePoolVDSCommandParameters(int vdsId, Guid storagePoolId, Guid masterStorageDomainId, int masterVersion)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            MasterStorageDomainId = masterStorageDomainId;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public Guid MasterStorageDomainId { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }
    }
}
