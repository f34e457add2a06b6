using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a storage domain on a host; Args is the connection or volume group it is made on.
    /// </summary>
    [DataContract]
    public class CreateStorageDomainVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public CreateStorageDomainVDSCommandParameters(int vdsId, storage_domain_static storageDomain, string args)
            : base(vdsId)
        {
            StorageDomain = storageDomain;
            Args = args;
        }

        [DataMember]
        public storage_domain_static StorageDomain { get; private set; }

        [DataMember]
        public string Args { get; private set; }
    }
}
