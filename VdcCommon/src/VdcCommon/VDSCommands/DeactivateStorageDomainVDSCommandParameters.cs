using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Deactivates a storage domain; when it is the master, MasterStorageDomainId names the new master and MasterVersion the new master version.
    /// </summary>
    [DataContract]
    public class DeactivateStorageDomainVDSCommandParameters : StorageDomainIdParametersBase
    {
        public DeactivateStorageDomainVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid masterStorageDomainId, int masterVersion)
            : base(storagePoolId, storageDomainId)
        {
            MasterStorageDomainId = masterStorageDomainId;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public Guid MasterStorageDomainId { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }
    }
}
