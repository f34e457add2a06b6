using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the status of a host.
    /// </summary>
    [DataContract]
    public class SetVdsStatusVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The host id goes to the base class. Status can only be set here or by the serializer
        /// when it reads a message.
        /// </summary>
        public SetVdsStatusVDSCommandParameters(int vdsId, VDSStatus status)
            : base(vdsId)
        {
            Status = status;
        }

        [DataMember]
        public VDSStatus Status { get; private set; }
    }
}
