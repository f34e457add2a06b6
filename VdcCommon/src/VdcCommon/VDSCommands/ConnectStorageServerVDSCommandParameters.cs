using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Connects a host to the given storage servers.
    /// </summary>
    [DataContract]
    public class ConnectStorageServerVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The list is stored by reference, not copied, so later changes the caller makes to it
        /// show in these parameters. A null list is kept as null.
        /// </summary>
        public ConnectStorageServerVDSCommandParameters(int vdsId, Guid storagePoolId, StorageType storageType, List<storage_server_connections> connectionList)
            : base(vdsId)
        {
            StoragePoolId = storagePoolId;
            StorageType = storageType;
            ConnectionList = connectionList;
        }

        [DataMember]
        public Guid StoragePoolId { get; private set; }

        [DataMember]
        public StorageType StorageType { get; private set; }

        [DataMember]
        public List<storage_server_connections> ConnectionList { get; private set; }
    }
}
