using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Disconnects a host from a storage pool.
    /// </summary>
    [DataContract]
    public class DisconnectStoragePoolVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// Unlike the connect parameters, no master domain or master version is carried, only the
        /// pool and the SPM id.
        /// </summary>
        public DisconnectStoragePoolVDSCommandParameters(int vdsId, Guid storagePoolId, int vdsSpmId)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            VdsSpmId = vdsSpmId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public int VdsSpmId { get; private set; }
    }
}
