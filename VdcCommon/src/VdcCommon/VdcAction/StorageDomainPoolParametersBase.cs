/*
 * Adds a pool id to the domain id that the base class holds.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class StorageDomainPoolParametersBase : StorageDomainParametersBase
    {
        public StorageDomainPoolParametersBase(Guid storageId, Guid storagePoolId)
            : base(storageId)
        {
            // StoragePoolId is an inherited member and is assigned after the base constructor has
            // stored the domain id.
            StoragePoolId = storagePoolId;
        }
    }
}
