using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Base for the storage pool manager commands on one storage domain of a pool.
    /// </summary>
    [DataContract]
    public class StorageDomainIdParametersBase : IrsBaseVDSCommandParameters
    {
        public StorageDomainIdParametersBase(Guid storagePoolId, Guid storageDomainId)
            : base(storagePoolId)
        {
            StorageDomainId = storageDomainId;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }
    }
}
