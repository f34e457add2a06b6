using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of one image.
    /// </summary>
    [DataContract]
    public class GetImageInfoVDSCommandParameters : ImageIdVDSCommandParametersBase
    {
        /// <summary>
        /// Adds no members; every value lives in the base, which this class passes through
        /// unchanged.
        /// </summary>
        public GetImageInfoVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, Guid imageId)
            : base(storagePoolId, storageDomainId, imageGroupId, imageId)
        {
        }
    }
}
