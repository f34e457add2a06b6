using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of a storage domain through a host.
    /// </summary>
    [DataContract]
    public class HSMGetStorageDomainInfoVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public HSMGetStorageDomainInfoVDSCommandParameters(int vdsId, Guid storageDomainId)
            : base(vdsId)
        {
            StorageDomainId = storageDomainId;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }
    }
}
