using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Removes a volume group.
    /// </summary>
    [DataContract]
    public class RemoveVGVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The volume group id is stored as given; null or empty is not rejected.
        /// </summary>
        public RemoveVGVDSCommandParameters(int vdsId, string vGID)
            : base(vdsId)
        {
            VGID = vGID;
        }

        [DataMember]
        public string VGID { get; private set; }
    }
}
