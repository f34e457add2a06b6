using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Logs a user on to a VM.
    /// </summary>
    [DataContract]
    public class VmLogonVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        /// <summary>
        /// Password is a data member like the other two, so it is written into every serialized
        /// copy of these parameters.
        /// </summary>
        public VmLogonVDSCommandParameters(int vdsId, Guid vmId, string domain, string userName, string password)
            : base(vdsId, vmId)
        {
            Domain = domain;
            UserName = userName;
            Password = password;
        }

        [DataMember]
        public string Domain { get; private set; }

        [DataMember]
        public string UserName { get; private set; }

        [DataMember]
        public string Password { get; private set; }
    }
}
