/*
 * Carries a storage server connection and a host id, and the base pool id is always Guid.Empty.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class StorageServerConnectionParametersBase : StoragePoolParametersBase
    {
        public StorageServerConnectionParametersBase(storage_server_connections connection, int vdsId) :
            base(Guid.Empty)
        {
            StorageServerConnection = connection;
            // VdsId is an inherited member and is set from the constructor argument.
            VdsId = vdsId;
        }

        [DataMember]
        public storage_server_connections StorageServerConnection { get; set; }
    }
}
