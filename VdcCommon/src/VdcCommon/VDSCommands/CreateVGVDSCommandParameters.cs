using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a volume group for a storage domain on the given devices (LUN ids).
    /// </summary>
    [DataContract]
    public class CreateVGVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public CreateVGVDSCommandParameters(int vdsId, Guid storageDomainId, List<string> deviceList)
            : base(vdsId)
        {
            StorageDomainId = storageDomainId;
            DeviceList = deviceList;
        }

        [DataMember]
        public Guid StorageDomainId { get; private set; }

        [DataMember]
        public List<string> DeviceList { get; private set; }
    }
}
