using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Checks through a host that a storage domain is valid.
    /// </summary>
    [DataContract]
    public class ValidateStorageDomainVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public ValidateStorageDomainVDSCommandParameters(int vdsId, Guid storageDomainId)
            : base(vdsId)
        {
            StorageDomainId = storageDomainId;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }
    }
}
