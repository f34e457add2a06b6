using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Resets the storage pool manager of a pool held by the given host; IgnoreStopFailed goes on when stopping it there fails.
    /// </summary>
    [DataContract]
    public class ResetIrsVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public ResetIrsVDSCommandParameters(Guid storagePoolId, string hostName, int vdsId)
            : base(storagePoolId)
        {
            HostName = hostName;
            VdsId = vdsId;
        }

        [DataMember]
        public string HostName { get; private set; }

        [DataMember]
        public int VdsId { get; private set; }

        [DataMember]
        public bool IgnoreStopFailed { get; set; }
    }
}
