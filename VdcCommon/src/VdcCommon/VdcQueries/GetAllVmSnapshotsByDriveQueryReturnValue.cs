using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The snapshots of a drive, with the image the VM is trying (previewing) at the moment;
    /// Guid.Empty when it tries none.
    /// </summary>
    [DataContract]
    public class GetAllVmSnapshotsByDriveQueryReturnValue : VdcQueryReturnValue
    {
        [DataMember]
        public Guid TryingImage { get; set; }
    }
}
