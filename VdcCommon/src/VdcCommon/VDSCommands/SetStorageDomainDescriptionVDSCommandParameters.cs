using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the description of a storage domain.
    /// </summary>
    [DataContract]
    public class SetStorageDomainDescriptionVDSCommandParameters : StorageDomainIdParametersBase
    {
        /// <summary>
        /// Goes through the pool and domain ids, not a host. The description is stored as given,
        /// with no check.
        /// </summary>
        public SetStorageDomainDescriptionVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, string description)
            : base(storagePoolId, storageDomainId)
        {
            Description = description;
        }

        [DataMember]
        public string Description { get; private set; }
    }
}
