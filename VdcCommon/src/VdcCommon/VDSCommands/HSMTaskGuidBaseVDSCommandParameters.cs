using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Base for the commands on one task of a host (not through the pool manager).
    /// </summary>
    [DataContract]
    public class HSMTaskGuidBaseVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        public HSMTaskGuidBaseVDSCommandParameters(int vdsId, Guid taskId)
            : base(vdsId)
        {
            TaskId = taskId;
        }

        [DataMember]
        public Guid TaskId { get; private set; }
    }
}
