using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Makes a host the pool manager of a pool, taking over from the previous one (PrevId, PrevLVER).
    /// </summary>
    [DataContract]
    public class SpmStartVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The host id goes to the base class. The pool and the previous manager's PrevId and
        /// PrevLVER are kept here, and all are fixed after construction.
        /// </summary>
        public SpmStartVDSCommandParameters(int vdsId, Guid storagePoolId, int prevId, string prevLVER, RecoveryMode recoveryMode, bool sCSIFencing)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            PrevId = prevId;
            PrevLVER = prevLVER;
            RecoveryMode = recoveryMode;
            SCSIFencing = sCSIFencing;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public int PrevId { get; private set; }

        [DataMember]
        public string PrevLVER { get; private set; }

        [DataMember]
        public RecoveryMode RecoveryMode { get; private set; }

        [DataMember]
        public bool SCSIFencing { get; private set; }
    }
}
