using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The disks of one VM.
    /// </summary>
    [DataContract]
    public class GetAllDisksByVmIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _vmId;

        public GetAllDisksByVmIdParameters(Guid vmId)
        {
            // There is no return-type override here, so the base class decides it.
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }

    }
}
