using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of a storage domain.
    /// </summary>
    [DataContract]
    public class GetStorageDomainInfoVDSCommandParameters : StorageDomainIdParametersBase
    {
        /// <summary>
        /// Adds no members; the pool and domain ids pass straight to the base.
        /// </summary>
        public GetStorageDomainInfoVDSCommandParameters(Guid storagePoolId, Guid storageDomainId)
            : base(storagePoolId, storageDomainId)
        {
        }
    }
}
