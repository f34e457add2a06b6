/*
 * Updates an active storage domain, where only the name may change. CanDoAction compares the
 * stored static record with the submitted one and rejects any other change. A rename also needs a
 * valid pool and a unique name. CanDoAction records whether the name changed, and ExecuteCommand
 * depends on that flag to save the record and send the new name to the pool.
 */
using System.Collections.Generic;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.VDSCommands;


namespace VdcBLL
{
    internal class UpdateStorageDomainCommand : StorageDomainManagementCommandBase
    {
        /// <summary>
        /// Set by CanDoAction and read by ExecuteCommand, so validation must run first.
        /// </summary>
        private bool _storageDomainNameChanged;

        internal UpdateStorageDomainCommand(StorageDomainManagementParameter parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_FIND_STORAGE_DOMAIN.ToString());
            bool returnValue = base.CanDoAction() && CheckStorageDomain() && CheckStorageDomainStatus(StorageDomainStatus.Active) && CheckStorageDomainNameLengthValid();

            // The stored record is read even if earlier checks failed. If it is missing, the
            // method returns false without adding another message.
            storage_domain_static oldStorageDomain = DbFacade.Instance.GetStorageDomainStaticById(StorageDomain.id);
            if (oldStorageDomain == null)
            {
                return false;
            }
            List<string> changedFields = VdcUtils.ObjectIdentityChecker.GetChangedFields(oldStorageDomain, StorageDomain.StorageStaticData);
            // Removing storage_name leaves only the forbidden changes, so any remaining field
            // fails validation.
            changedFields.Remove("storage_name");

            if (returnValue && changedFields.Count > 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ILLEGAL_CHANGE_OF_STORAGE_DOMAIN.ToString());
                returnValue = false;
            }

            _storageDomainNameChanged = oldStorageDomain.storage_name != StorageDomain.storage_name;
            // For a domain in a pool, the pool's IsValid result must be true before a rename; the
            // result is cast to bool.
            if (returnValue && _storageDomainNameChanged && StoragePool != null && !(bool)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsValid, new IrsBaseVDSCommandParameters(StoragePool.id)).ReturnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_SPM_NONRESPONSIVE.ToString());
                returnValue = false;
            }

            if (returnValue && _storageDomainNameChanged && IsStorageWithSameNameExists())
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_ADD_EXISTING_ISO_STORAGE_DOMAIN.ToString());
                returnValue = false;
            }
            return returnValue;
        }


        protected override void ExecuteCommand()
        {
            DbFacade.Instance.UpdateStorageDomain(StorageDomain.StorageStaticData);

            // Update storage domain name on all pool sessions.
            if (_storageDomainNameChanged && StoragePool != null)
            {
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.SetStorageDomainDescription,
                    new SetStorageDomainDescriptionVDSCommandParameters(
                    StoragePool.id,
                    StorageDomain.id,
                    StorageDomain.storage_name));
            }

            Succeeded = true;
        }
    }
}
