using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Formats a storage domain through a host.
    /// </summary>
    [DataContract]
    public class FormatStorageDomainVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// Only the host and the domain are carried here, with no pool id, unlike the domain
        /// parameters that take a pool.
        /// </summary>
        public FormatStorageDomainVDSCommandParameters(int vdsId, Guid storageDomainId)
            : base(vdsId)
        {
            StorageDomainId = storageDomainId;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }
    }
}
