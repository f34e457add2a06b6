using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the description of an image.
    /// </summary>
    [DataContract]
    public class SetImageDescriptionVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        /// <summary>
        /// The description is stored as given. Null or empty is not rejected, and no length limit
        /// applies here.
        /// </summary>
        public SetImageDescriptionVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId, string description)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
            Description = description;
        }

        [DataMember]
        public string Description { get; private set; }
    }
}
