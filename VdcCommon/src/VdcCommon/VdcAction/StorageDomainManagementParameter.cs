/*
 * Wraps a storage domain object and derives the base domain id from it.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class StorageDomainManagementParameter : StorageDomainParametersBase
    {
        public StorageDomainManagementParameter(storage_domain_static storageDomain)
            : base(storageDomain.id)
        {
            StorageDomain = storageDomain;
            // VdsId is declared in a base class and starts at -1 for each instance built here.
            VdsId = -1;
        }

        [DataMember]
        public storage_domain_static StorageDomain { get; private set; }
    }
}
