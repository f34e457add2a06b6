using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Changes the CD (or floppy) image of a running VM.
    /// </summary>
    [DataContract]
    public class ChangeDiskVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        public ChangeDiskVDSCommandParameters(int vdsId, Guid vmId, string diskPath)
            : base(vdsId, vmId)
        {
            DiskPath = diskPath;
        }

        [DataMember]
        public string DiskPath { get; private set; }
    }
}
