/*
 * Carries one clear flag, and the base pool id is always Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class FenceVdsManualyParameters : StoragePoolParametersBase
    {
        public FenceVdsManualyParameters(bool clearVMs)
            : base(Guid.Empty)
        {
            ClearVMs = clearVMs;
        }

        [DataMember]
        public bool ClearVMs { get; set; }
    }
}
