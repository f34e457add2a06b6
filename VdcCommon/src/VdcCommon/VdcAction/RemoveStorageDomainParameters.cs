/*
 * Carries a storage domain id and a format flag that callers set after construction.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class RemoveStorageDomainParameters : StorageDomainParametersBase
    {
        public RemoveStorageDomainParameters(Guid storageDomainId)
            : base(storageDomainId)
        {
        }

        /// <summary>
        /// This is false unless a caller sets it.
        /// </summary>
        [DataMember]
        public bool DoFormat { get; set; }
    }
}
