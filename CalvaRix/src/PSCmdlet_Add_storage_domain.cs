/*
 * Adds a new storage domain through either an NFS path or a block (iSCSI or FCP) path.
 * QProcessRecord first builds a CLIStorageDomain from a storage_domain_static with an empty id,
 * using the NFS path or the volume group as its storage value depending on the parameter set. The
 * StorageType value, not the parameter set, then picks AddNfsStorageDomain or
 * AddISCSIorFCPStorageDomain. The new domain is written by id only when a result exists, carries a
 * return value and succeeded.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "StorageDomain", DefaultParameterSetName = "NFS")]
    public class PSCmdlet_Add_storage_domain : PSStorage
    {
        /// <summary>
        /// Built in QProcessRecord and then converted back with ToStorageDomainStatic for the add
        /// calls.
        /// </summary>
        private CLIStorageDomain _qpsStorageDomain;

        #region Parameters

        /// <summary>
        /// DomainType is mandatory, so its setter overwrites this Data default whenever the
        /// parameter binds.
        /// </summary>
        private StorageDomainType _StorageDomainType = StorageDomainType.Data;

        [Parameter(Position = 0, ParameterSetName = "NFS", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage")]
        public string Storage { get; set; }

        [Parameter(Position = 0, ParameterSetName = "SCSI1", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "LUN ID List")]
        public List<string> LunIdList { get; set; }

        [Parameter(Position = 0, ParameterSetName = "SCSI2", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage")]
        public string VolumeGroup { get; set; }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Domain Type")]
        public string DomainType
        {
            get
            {
                return _StorageDomainType.ToString();
            }
            set
            {
                _StorageDomainType = EnumManipulationProvider.ValidateAndRevertTranslation<StorageDomainType>(value, "DomainType", ENUM_EXCEPTIONS_STORAGE_DOMAIN_TYPE);
            }
        }

        private StorageType _StorageType;
        [ValidateEnumMemeber(typeof(StorageType), "StorageType", "UNKNOWN")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Type")]
        public string StorageType
        {
            get
            {
                return _StorageType.ToString();
            }
            set
            {
                // This is a case-sensitive parse, as for the data center type: an unknown name
                // throws ArgumentException.
                _StorageType = (StorageType)Enum.Parse(typeof(StorageType), value);
            }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Name")]
        public string Name { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToAddStorageDomain";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    break;
                case "NFS":
                    _qpsStorageDomain = new CLIStorageDomain(new storage_domain_static(Guid.Empty, Storage, (int)_StorageDomainType, Name)
                    {
                        storage_type = _StorageType
                    }); break;
                case "SCSI1":
                case "SCSI2":
                    // Both block parameter sets share this construction, with the volume group as
                    // the domain's storage value.
                    _qpsStorageDomain = new CLIStorageDomain(new storage_domain_static(Guid.Empty, VolumeGroup, (int)_StorageDomainType, Name)
                    {
                        storage_type = _StorageType
                    }); ; break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            VdcReturnValueBase result = null;

            // Dispatch uses the bound StorageType: for example, NFS sends Storage and the host id
            // to the NFS path, while FCP and ISCSI pass LunIdList instead. Any other storage type
            // leaves result null, so nothing is written.
            switch (_StorageType)
            {
                case VdcDAL.StorageType.NFS:
                    result = AddNfsStorageDomain(Storage, HostId, _qpsStorageDomain.ToStorageDomainStatic(), false);
                    break;
                case VdcDAL.StorageType.FCP:
                case VdcDAL.StorageType.ISCSI:
                    result = AddISCSIorFCPStorageDomain(HostId, LunIdList, _qpsStorageDomain.ToStorageDomainStatic(), false);
                    break;
            }

            // ActionReturnValue is checked for null before being unboxed to Guid, because unboxing
            // a null reference throws NullReferenceException.
            if (result != null && result.ActionReturnValue != null && result.Succeeded)
            {
                WriteStorageDomainById((Guid)result.ActionReturnValue, true);
            }
        }
    }
}
