using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists through a host the storage server connections of a pool.
    /// </summary>
    [DataContract]
    public class GetStorageConnectionsListVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public GetStorageConnectionsListVDSCommandParameters(int vdsId, Guid storagePoolId)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }
    }
}
