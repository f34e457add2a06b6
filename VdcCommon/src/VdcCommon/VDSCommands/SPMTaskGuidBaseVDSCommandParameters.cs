/*
 * Carries a storage pool id, passed to the base class, and a task id that only the constructor or
 * the serializer sets.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class SPMTaskGuidBaseVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        [DataMember]
        public Guid TaskId { get; private set; }

        public SPMTaskGuidBaseVDSCommandParameters(Guid storagePoolId, Guid taskId)
            : base(storagePoolId)
        {
            TaskId = taskId;
        }
    }
}
