using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Detaches a storage domain from its pool; Force detaches it even when the pool cannot be reached.
    /// </summary>
    [DataContract]
    public class DetachStorageDomainVDSCommandParameters : StorageDomainIdParametersBase
    {
        public DetachStorageDomainVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid masterStorageDomainId, int masterVersion)
            : base(storagePoolId, storageDomainId)
        {
            MasterStorageDomainId = masterStorageDomainId;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public Guid MasterStorageDomainId { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }

        [DataMember]
        public bool Force { get; set; }
    }
}
