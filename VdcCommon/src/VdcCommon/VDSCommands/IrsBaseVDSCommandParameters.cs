using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Base for the commands sent to the storage pool manager (SPM) of one storage pool. IgnoreFailoverLimit lets a command fail over to another SPM beyond the configured retry count; CompatibilityVersion picks the form of the call for the pool version.
    /// </summary>
    [DataContract]
    public class IrsBaseVDSCommandParameters : VDSParametersBase
    {
        public IrsBaseVDSCommandParameters(Guid storagePoolId)
        {
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public bool IgnoreFailoverLimit { get; set; }

        [DataMember]
        public string CompatibilityVersion { get; set; }
    }
}
