/*
 * Adds a list of LUN id strings to the storage domain data held by the base class.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class AddSANStorageDomainParameters : StorageDomainManagementParameter
    {
        public AddSANStorageDomainParameters(storage_domain_static storageDomain)
            : base(storageDomain)
        {
        }

        /// <summary>
        /// The constructor does not fill this, so it stays null until a caller assigns it.
        /// </summary>
        [DataMember]
        public List<string> LunIds { get; set; }
    }
}
