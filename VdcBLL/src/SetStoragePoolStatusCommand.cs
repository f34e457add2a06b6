/*
 * Stores a new status for a storage pool and records the pool's SPM host for logging. When the new
 * status is Problematic or NotOperational, it also turns the pool's Active ISO domain mappings
 * into Unknown. After the update it notifies StoragePoolStatusHandler. The audit type and the
 * Error text used for logging are both read from the parameters.
 */
using System;
using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    [CustomLogField("Error")]
    internal class SetStoragePoolStatusCommand : StorageHandlingCommandBase
    {
        internal SetStoragePoolStatusCommand(SetStoragePoolStatusParameters parameters)
            : base(parameters)
        {
        }

        private SetStoragePoolStatusParameters ParametersData { get { return Parameters as SetStoragePoolStatusParameters; } }

        protected override void ExecuteCommand()
        {
           
            StoragePool.status = ParametersData.Status;
            // The SPM host is recorded so that logging can refer to it. When the pool has no SPM,
            // VdsName may be empty, which AuditLogTypeValue replaces with "Unavailable".
            VdsIdRef = StoragePool.spm_vds_id;
            DbFacade.Instance.UpdateStoragePool(StoragePool);
            // in case of problem with pool, reset the status of all iso domains
            if (ParametersData.Status == StoragePoolStatus.Problematic || ParametersData.Status == StoragePoolStatus.NotOperational)
            {
                List<storage_pool_iso_map> isoDomains = DbFacade.Instance.GetStoragePoolIsoMapByStoragePoolId(StoragePool.id);
                foreach (storage_pool_iso_map domain in isoDomains)
                {
                    // Mappings with no status, or with any status other than Active, are left
                    // unchanged, and only the changed rows are written back.
                    if (domain.status.HasValue)
                    {
                        // active domains -> set as unknown
                        if (domain.status.Value == StorageDomainStatus.Active)
                        {
                            domain.status = StorageDomainStatus.Unknown;
                            DbFacade.Instance.UpdateStoragePoolIsoMap(domain);
                        }
                    }
                }
            }
            // The handler is called only after the pool row and the ISO mappings have been saved.
            StoragePoolStatusHandler.PoolStatusChanged(StoragePool.id, StoragePool.status);
            Succeeded = true;
        }

        public string Error
        {
            get
            {
                // The stored error value is converted to its string form, and that string is
                // looked up in the host error translator.
                return Backend.Instance.VdsErrorsTranslator.TranslateErrorTextSingle(ParametersData.Error.ToString());
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (Succeeded)
                {
                    // Reading this property after a success also sets VdsName, so the log never
                    // shows an empty host name.
                    if (String.IsNullOrEmpty(VdsName))
                    {
                        VdsName = "Unavailable";
                    }
                    return ParametersData.AuditLogType;
                }
                return AuditLogType.USER_SET_STORAGE_POOL_STATUS;

            }

        }

        protected override bool CanDoAction()
        {
            return CheckStoragePool();
        }

    }
}
