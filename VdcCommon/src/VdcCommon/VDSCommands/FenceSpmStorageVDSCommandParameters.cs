using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Fences the storage lease of the previous pool manager (PrevId, PrevLVER).
    /// </summary>
    [DataContract]
    public class FenceSpmStorageVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// prevId and prevLVER together identify the former holder of the lease. The lease version
        /// is stored as given, not parsed.
        /// </summary>
        public FenceSpmStorageVDSCommandParameters(int vdsId, Guid storagePoolId, int prevId, string prevLVER)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            PrevId = prevId;
            PrevLVER = prevLVER;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public int PrevId { get; private set; }

        [DataMember]
        public string PrevLVER { get; private set; }
    }
}
