/*
 * Parameter object for activating a storage domain; it adds no members to its base class, which
 * holds both ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Activates a storage domain in its pool.
    /// </summary>
    [DataContract]
    public class ActivateStorageDomainVDSCommandParameters : StorageDomainIdParametersBase
    {
        /// <summary>
        /// Both ids go unchecked to the base constructor, pool id first.
        /// </summary>
        public ActivateStorageDomainVDSCommandParameters(Guid storagePoolId, Guid storageDomainId)
            : base(storagePoolId, storageDomainId)
        {
        }
    }
}
