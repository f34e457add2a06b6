/*
 * Carries a pool id and a domain id, passed to the base, and a deactivate flag.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class ReconstructMasterParameters : StorageDomainPoolParametersBase
    {
        /// <summary>
        /// The parameters take the pool id first, but the domain id goes to the base first because
        /// the base takes domain then pool. Swapping them would mix up the two ids.
        /// </summary>
        public ReconstructMasterParameters(Guid storagePoolId, Guid storageDomainId, bool isDeactivate)
            : base(storageDomainId, storagePoolId)
        {
            IsDeactivate = isDeactivate;
        }

        [DataMember]
        public bool IsDeactivate { get; set; }
    }
}
