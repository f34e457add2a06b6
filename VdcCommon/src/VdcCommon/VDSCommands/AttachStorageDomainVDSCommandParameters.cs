/*
 * Parameter object for attaching a storage domain to a pool; it adds no members to its base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Attaches a storage domain to a pool.
    /// </summary>
    [DataContract]
    public class AttachStorageDomainVDSCommandParameters : StorageDomainIdParametersBase
    {
        /// <summary>
        /// Both ids go unchecked to the base constructor, pool id first.
        /// </summary>
        public AttachStorageDomainVDSCommandParameters(Guid storagePoolId, Guid storageDomainId)
            : base(storagePoolId, storageDomainId)
        {
        }
    }
}
