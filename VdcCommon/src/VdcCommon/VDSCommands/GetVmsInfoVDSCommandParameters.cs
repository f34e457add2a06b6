using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the VMs stored on an export domain (StorageDomainId); VmIdList limits the answer to those VMs, all when null.
    /// </summary>
    [DataContract]
    public class GetVmsInfoVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public GetVmsInfoVDSCommandParameters(Guid storagePoolId)
            : base(storagePoolId)
        {
        }

        [DataMember]
        public Guid StorageDomainId { get; set; }

        [DataMember]
        public List<Guid> VmIdList { get; set; }
    }
}
