using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Stops a host being the pool manager of a pool.
    /// </summary>
    [DataContract]
    public class SpmStopVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public SpmStopVDSCommandParameters(int vdsId, Guid storagePoolId)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }
    }
}
