using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists the storage domains of a pool.
    /// </summary>
    [DataContract]
    public class GetStorageDomainsListVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public GetStorageDomainsListVDSCommandParameters(Guid storagePoolId)
            : base(storagePoolId)
        {
        }
    }
}
