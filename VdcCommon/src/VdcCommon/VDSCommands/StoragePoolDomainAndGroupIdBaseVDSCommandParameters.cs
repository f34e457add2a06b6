using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Base for the storage pool manager commands on one image group of a storage domain.
    /// </summary>
    [DataContract]
    public class StoragePoolDomainAndGroupIdBaseVDSCommandParameters : StorageDomainIdParametersBase
    {
        public StoragePoolDomainAndGroupIdBaseVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId)
            : base(storagePoolId, storageDomainId)
        {
            ImageGroupId = imageGroupId;
        }

        [DataMember]
        public Guid ImageGroupId { get; private set; }
    }
}
