/*
 * Carries a domain id and a pool id, plus two flags that callers set after construction.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class DetachStorageDomainFromPoolParameters : StorageDomainPoolParametersBase
    {
        /// <summary>
        /// The domain id comes first and the pool id second, the same order the base constructor
        /// uses.
        /// </summary>
        public DetachStorageDomainFromPoolParameters(Guid storageId, Guid storagePoolId)
            : base(storageId,storagePoolId)
        {
        }

        /// <summary>
        /// Both flags start as false unless a caller sets them.
        /// </summary>
        [DataMember]
        public bool RemoveLast { get; set; }
        [DataMember]
        public bool DestroyingPool { get; set; }
    }
}
