using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists the devices of a storage type a host sees.
    /// </summary>
    [DataContract]
    public class GetDeviceListVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public GetDeviceListVDSCommandParameters(int vdsId, StorageType storageType)
            : base(vdsId)
        {
            StorageType = storageType;
        }

        [DataMember]
        public StorageType StorageType { get; private set; }
    }
}
