/*
 * Registers a storage domain that already exists on storage, taking a CLIStorageDomain and a host
 * id. The object is converted to storage_domain_static, whose storage_type chooses the path. NFS
 * uses the object's own connection string; iSCSI and FCP go through the block path with no LUN
 * list. Both calls pass true as their last argument, where the add cmdlet passes false. Any other
 * type raises an invalid-argument error, and the new domain is written by id only after success.
 */
using System;
using System.Management.Automation;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsData.Import, "PreConfiguredStorageDomain", DefaultParameterSetName = "object")]
    public class PSCmdlet_Import_PreConfiguredStorageDomain : PSStorage
    {
        private CLIStorageDomain _qpsStorageDomain;

        #region Parameters

        [Parameter(Position = 0, Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        [ValidateRange(int.MinValue, int.MaxValue)]
        public int HostId { get; set; }
        [Parameter(Position = 1, Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Existen Storage Domain Object to add")]
        [ValidateNotNull]
        public CLIStorageDomain StorageDomainObject { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToAddExistentStorageDomain";
        }

        protected override void QProcessRecord()
        {
            if (StorageDomainObject == null)
            {
                ThrowError("StorageDomainObject not provided!", ErrorCategory.ObjectNotFound); return;
            }

            var static_storage_domain = StorageDomainObject.ToStorageDomainStatic();

            VdcReturnValueBase result = null;

            // For an NFS domain, static_storage_domain.Connection.connection is passed as the
            // storage path, so a null Connection on the converted object would throw
            // NullReferenceException here.
            switch (static_storage_domain.storage_type)
            {
                case StorageType.NFS:
                    result = AddNfsStorageDomain(static_storage_domain.Connection.connection, HostId, static_storage_domain, true);
                    break;
                case StorageType.FCP:
                case StorageType.ISCSI:
                    result = AddISCSIorFCPStorageDomain(HostId, null, static_storage_domain, true);
                    break;
                default:
                    ThrowErrorInvalidArgument("At this point only \"ISO (NFS)\" storage domains supported!", null); break;
            }

            if (result != null && result.Succeeded && result.ActionReturnValue != null)
            {
                WriteStorageDomainById((Guid)result.ActionReturnValue, true);
            }
        }
    }
}
