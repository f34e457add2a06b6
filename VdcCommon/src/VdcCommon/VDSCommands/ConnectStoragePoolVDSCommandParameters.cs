using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Connects a host to a storage pool by its master domain.
    /// </summary>
    [DataContract]
    public class ConnectStoragePoolVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// Values are fixed here; private setters let only this constructor and the data-contract
        /// serializer set them, and that serializer does not run this constructor.
        /// </summary>
        public ConnectStoragePoolVDSCommandParameters(int vdsId, Guid storagePoolId, int vdsSpmId, Guid masterDomainId, int masterVersion)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            VdsSpmId = vdsSpmId;
            MasterDomainId = masterDomainId;
            MasterVersion = masterVersion;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public int VdsSpmId { get; private set; }

        [DataMember]
        public Guid MasterDomainId { get; private set; }

        [DataMember]
        public int MasterVersion { get; private set; }
    }
}
