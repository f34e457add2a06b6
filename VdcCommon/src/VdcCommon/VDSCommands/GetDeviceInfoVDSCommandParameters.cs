using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of one device (LUN).
    /// </summary>
    [DataContract]
    public class GetDeviceInfoVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The LUN id is kept as a string exactly as given; null is not rejected.
        /// </summary>
        public GetDeviceInfoVDSCommandParameters(int vdsId, string lUNID)
            : base(vdsId)
        {
            LUNID = lUNID;
        }

        [DataMember]
        public string LUNID { get; private set; }
    }
}
