using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Deletes an image group; PostZeros wipes it first.
    /// </summary>
    [DataContract]
    public class DeleteImageGroupVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        /// <summary>
        /// postZeros and forceDelete are independent flags. The base takes the pool, domain and
        /// group, and the inherited compatibility version is set after it.
        /// </summary>
        public DeleteImageGroupVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, bool postZeros, bool forceDelete, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            PostZeros = postZeros;
            ForceDelete = forceDelete;
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public bool PostZeros { get; private set; }

        [DataMember]
        public bool ForceDelete { get; private set; }
    }
}
