/*
 * Carries a pool id, a target pool status, an audit log type and an optional error value for a
 * serializable action.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class SetStoragePoolStatusParameters : StoragePoolParametersBase
    {
        [DataMember]
        public StoragePoolStatus Status { get; set; }

        [DataMember]
        public AuditLogType AuditLogType { get; set; }

        /// <summary>
        /// The constructor does not set this, so it holds the enum's default value until a caller
        /// assigns it.
        /// </summary>
        [DataMember]
        public Errors.VdcBllErrors Error { get; set; }

        public SetStoragePoolStatusParameters(Guid storagePoolId, StoragePoolStatus status, AuditLogType auditLogType)
            : base(storagePoolId)
        {
            // Status and AuditLogType are set together here, and both have public setters for
            // later changes.
            Status = status;
            AuditLogType = auditLogType;
        }
    }
}
