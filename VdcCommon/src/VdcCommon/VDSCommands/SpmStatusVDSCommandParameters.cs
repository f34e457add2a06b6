using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Asks a host for the pool manager status of a pool.
    /// </summary>
    [DataContract]
    public class SpmStatusVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public SpmStatusVDSCommandParameters(int vdsId, Guid storagePoolId)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }
    }
}
