/*
 * Carries one string id, and the base pool id is always Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class RemoveVgParameters : StoragePoolParametersBase
    {
        public RemoveVgParameters(string vgId)
            : base(Guid.Empty)
        {
            VgId = vgId;
        }

        [DataMember]
        public String VgId { get; set; }
    }
}
