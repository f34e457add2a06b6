using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists through a host the ISO images of a storage pool (without the pool manager).
    /// </summary>
    [DataContract]
    public class HSMGetIsoListParameters : VdsIdVDSCommandParametersBase
    {
        public HSMGetIsoListParameters(int vdsId, Guid storagePoolId)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }
    }
}
