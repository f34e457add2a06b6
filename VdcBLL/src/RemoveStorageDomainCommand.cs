/*
 * Deletes a storage domain that is not in a pool. The domain is formatted on a host unless it is
 * an ISO or export domain removed without formatting. To format, the command connects the host
 * given in the parameters, formats the domain, removes its volume group for iSCSI and FCP, and
 * disconnects again. The database records are removed only if every step succeeded. CanDoAction
 * ensures that a host is present whenever formatting is needed and that Data domains are always
 * formatted.
 */
using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveStorageDomainCommand : StorageDomainCommandBase
    {
        internal RemoveStorageDomainCommand(RemoveStorageDomainParameters parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }

        /// <summary>
        /// Connects the storage on the command's host, so Vds must be set; CanDoAction enforces
        /// this on every path that calls it.
        /// </summary>
        protected override bool ConnectStorage()
        {
            return StorageHelperDirector.Instance[StorageDomain.storage_type].ConnectStorageToDomainByVdsId(StorageDomain, Vds.vds_id);
        }

        private RemoveStorageDomainParameters RemoveStorageDomainParametersData
        {
            get { return Parameters as RemoveStorageDomainParameters; }
        }

        protected override void ExecuteCommand()
        {
            bool returnValue = false;
            // Example: an ISO domain with DoFormat false skips the host work entirely. A Data
            // domain always reaches it, since CanDoAction requires DoFormat for Data domains.
            if ((StorageDomain.storage_domain_type != StorageDomainType.ISO &&
                    StorageDomain.storage_domain_type != StorageDomainType.ExportDummyDomain)
                || RemoveStorageDomainParametersData.DoFormat)
            {
                if (ConnectStorage())
                {
                    if (Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.FormatStorageDomain,
                        new FormatStorageDomainVDSCommandParameters(Vds.vds_id, StorageDomain.id)).Succeeded)
                    {
                        if (StorageDomain.storage_type == StorageType.ISCSI || StorageDomain.storage_type == StorageType.FCP)
                        {
                            // For block storage, the domain's storage value is passed as the
                            // volume group id.
                            returnValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.RemoveVG, new RemoveVGVDSCommandParameters(Vds.vds_id, StorageDomain.storage)).Succeeded;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }

                    // Disconnecting runs whenever the connection succeeded, whether or not
                    // formatting did. If connecting fails, nothing is removed.
                    DisconnectStorage();
                }		
            }
            else
            {
                returnValue = true;
            }

            // Remove block of the domain
            if (returnValue)
            {
               StorageHelperDirector.Instance[StorageDomain.storage_type].StorageDomainRemoved(StorageDomain.StorageStaticData);
               // The dynamic record is deleted before the static one.
               DbFacade.Instance.RemoveStorageDomainDynamic(StorageDomain.id);
               DbFacade.Instance.RemoveStorageDomain(StorageDomain.id);
               Succeeded = true;
            }
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_REMOVE_STORAGE_DOMAIN : AuditLogType.USER_DELETE_STORAGE_DOMAIN_FAILED;
            }
        }

        protected override bool CanDoAction()
        {
            base.CanDoAction();
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_PROTECTED.ToString());

            // The domain must exist, must not be attached to any pool and must not have a locked
            // shared status.
            bool returnValue = CheckStorageDomain() && CheckStorageDomainNotInPool() && CheckStorageDomainSharedStatusNotLocked();

            // Any non-ISO/export removal, or any formatting removal, needs a host to run on, so a
            // missing host fails validation.
            if (returnValue && Vds == null &&
                ((StorageDomain.storage_domain_type != StorageDomainType.ISO &&
                    StorageDomain.storage_domain_type != StorageDomainType.ExportDummyDomain)
                || RemoveStorageDomainParametersData.DoFormat))
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_FIND_ACTIVE_VDS.ToString());
            }

            // Data domains cannot be removed without formatting; other domain types may skip
            // formatting.
            if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.Data && !RemoveStorageDomainParametersData.DoFormat)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANT_REMOVE_STORAGE_WITHOUT_FORMATTING.ToString());
            }

            return returnValue;
        }

        public bool CanRemoveStorageDomain(List<string> message)
        {            
            bool result = true;
            return result;
        }

        protected override void DisconnectStorage()
        {
            StorageHelperDirector.Instance[StorageDomain.storage_type].DisconnectStorageFromDomainByVdsId(StorageDomain, Vds.vds_id);
        }
    }
}
