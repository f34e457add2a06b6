using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Creates a VM that is prepared (sysprep) on first run with a host name and domain.
    /// </summary>
    [DataContract]
    public class CreateVmFromSysPrepVDSCommandParameters : CreateVmVDSCommandParameters
    {
        public CreateVmFromSysPrepVDSCommandParameters(int vdsId, VM vm, string hostName, string domain)
            : base(vdsId, vm)
        {
            HostName = hostName;
            Domain = domain;
        }

        [DataMember]
        public string HostName { get; private set; }

        [DataMember]
        public string Domain { get; private set; }
    }
}
