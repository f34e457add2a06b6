using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Extends a volume to a new size.
    /// </summary>
    [DataContract]
    public class ExtendVolumeVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        public ExtendVolumeVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId, int newSize)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
            NewSize = newSize;
        }

        /// <summary>
        /// An int caps the new size at 2,147,483,647 in whatever unit the receiver reads, unlike
        /// the long byte size of CreateImage.
        /// </summary>
        [DataMember]
        public int NewSize { get; private set; }
    }
}
