/*
 * Holds two action parameter types that add fields to their base parameter classes, each set once
 * in the constructor through private setters. The clone parameters pass the image and VM ids to
 * the base and keep a disk image base. The migrate-check parameters pass the VM id to the base and
 * keep a client IP and an integer host id.
 */
using System;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public class CreateCloneOfTemplateParameters : CreateSnapshotFromTemplateParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public VdcDAL.DiskImageBase DiskImageBase { get; private set; }

        public CreateCloneOfTemplateParameters(Guid imageId, Guid vmId, VdcDAL.DiskImageBase diskImageBase)
            : base(imageId, vmId)
        {
            DiskImageBase = diskImageBase;
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class PowerClientMigrateOnConnectCheckParameters : VmOperationParameterBase
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ClientIp { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public int VdsId { get; private set; }
        public PowerClientMigrateOnConnectCheckParameters(Guid vmId, string clientIp, int vdsId)
            : base(vmId)
        {
            this.ClientIp = clientIp;
            this.VdsId = vdsId;
        }
    }
}
