using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Extends a block storage domain with the given devices (LUN ids).
    /// </summary>
    [DataContract]
    public class ExtendStorageDomainVDSCommandParameters : StorageDomainIdParametersBase
    {
        public ExtendStorageDomainVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, List<string> deviceList)
            : base(storagePoolId, storageDomainId)
        {
            DeviceList = deviceList;
        }

        [DataMember]
        public List<string> DeviceList { get; private set; }
    }
}
