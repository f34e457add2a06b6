/*
 * Carries a storage pool id, a VM id and a storage domain id for a serializable command.
 */
using System;
using VdcUtils;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class RemoveVMVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        /// <summary>
        /// This shorter constructor passes Guid.Empty as the storage domain id, so callers that
        /// leave out a domain get an empty one.
        /// </summary>
        public RemoveVMVDSCommandParameters(Guid storagePoolId, Guid vmGuid)
            :this(storagePoolId, vmGuid, Guid.Empty)
        {
        }

        public RemoveVMVDSCommandParameters(Guid storagePoolId, Guid vmGuid, Guid storageDomainId)
            : base(storagePoolId)
        {
            VmGuid = vmGuid;
            StorageDomainId = storageDomainId;
        }

        /// <summary>
        /// The public setters let callers change both ids after construction.
        /// </summary>
        [DataMember]
        public Guid VmGuid { get; set; }

        [DataMember]
        public Guid StorageDomainId { get; set; }

    }
}
