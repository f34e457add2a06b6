using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the usage of a storage domain through a host.
    /// </summary>
    [DataContract]
    public class GetStorageDomainStatsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public GetStorageDomainStatsVDSCommandParameters(int vdsId, Guid storageDomainId)
            : base(vdsId)
        {
            StorageDomainId = storageDomainId;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }
    }
}
