using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Moves or copies (Op) an image group of a VM to another storage domain.
    /// </summary>
    [DataContract]
    public class MoveImageGroupVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        /// <summary>
        /// storageDomainId, passed to the base, is the source and dstDomainId is the target;
        /// nothing here checks that they differ. The inherited compatibility version is set after
        /// the base constructor.
        /// </summary>
        public MoveImageGroupVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid dstDomainId, Guid vmId, ImageOperation op, bool postZero, bool force, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            DstDomainId = dstDomainId;
            VmId = vmId;
            Op = op;
            PostZero = postZero;
            Force = force;
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public Guid DstDomainId { get; private set; }

        [DataMember]
        public Guid VmId { get; private set; }

        [DataMember]
        public ImageOperation Op { get; private set; }

        [DataMember]
        public bool PostZero { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }
}
