using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of a storage pool.
    /// </summary>
    [DataContract]
    public class GetStoragePoolInfoVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public GetStoragePoolInfoVDSCommandParameters(Guid storagePoolId)
            : base(storagePoolId)
        {
        }
    }
}
