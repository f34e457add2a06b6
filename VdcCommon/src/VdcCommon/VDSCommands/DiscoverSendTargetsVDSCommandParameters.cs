using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Discovers the iSCSI targets of a portal.
    /// </summary>
    [DataContract]
    public class DiscoverSendTargetsVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The connection object is stored by reference, so later changes the caller makes to it
        /// show here.
        /// </summary>
        public DiscoverSendTargetsVDSCommandParameters(int vdsId, storage_server_connections connection)
            : base(vdsId)
        {
            Connection = connection;
        }

        [DataMember]
        public storage_server_connections Connection { get; private set; }
    }
}
