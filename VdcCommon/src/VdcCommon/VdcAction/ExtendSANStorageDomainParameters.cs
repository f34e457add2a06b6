/*
 * Carries a storage domain id with LUN ids given as strings and, separately, a list of LUN
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class ExtendSANStorageDomainParameters : StorageDomainParametersBase
    {
        public ExtendSANStorageDomainParameters(Guid storageDomainId, List<string> lunIds)
            : base(storageDomainId)
        {
            LunIds = lunIds;
        }

        [DataMember]
        public List<string> LunIds { get; set; }

        /// <summary>
        /// This list is separate from LunIds and the constructor does not set it, so it stays null
        /// until assigned.
        /// </summary>
        [DataMember]
        public List<VdcDAL.LUNs> LunsList { get; set; }
    }
}
