using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Marks an image legal or illegal.
    /// </summary>
    [DataContract]
    public class SetImageLegalityVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        /// <summary>
        /// A single bool: true marks the image legal and false marks it illegal, with no third
        /// state.
        /// </summary>
        public SetImageLegalityVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId, bool isLegal)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
            IsLegal = isLegal;
        }

        [DataMember]
        public bool IsLegal { get; private set; }
    }
}
