using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of a volume group.
    /// </summary>
    [DataContract]
    public class GetVGInfoVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The volume group id is a string kept as given; nothing here checks that it is non-empty.
        /// </summary>
        public GetVGInfoVDSCommandParameters(int vdsId, string vGID)
            : base(vdsId)
        {
            VGID = vGID;
        }

        [DataMember]
        public string VGID { get; private set; }
    }
}
