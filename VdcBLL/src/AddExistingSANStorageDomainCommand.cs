/*
 * Registers a SAN storage domain that already exists as a volume group. Validation requires the
 * host to report the domain and its storage id to match. Execution records the domain, its LUNs
 * and its statistics in the database without creating a volume group.
 */
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class AddExistingSANStorageDomainCommand : AddSANStorageDomainCommand
    {
        #region c'tors

        internal AddExistingSANStorageDomainCommand(AddSANStorageDomainParameters parameters)
            : base(parameters)
        {
        }

        #endregion

        protected override void ExecuteCommand()
        {
            AddStorageDomainInDb();
            // Reads the LUNs of the volume group named by StorageDomain.storage and records each
            // one, after the domain row has been inserted.
            ProceedVGLunsInDb();
            UpdateStorageDomainDynamicFromIrs();
            Succeeded = true;
        }

        protected override bool CanAddDomain()
        {
            return CheckExistingStorageDomain();
        }

        protected override bool ConcreteCheckExistingStorageDomain(storage_domain_static domainFromIrs)
        {
            bool returnValue = false;
            // There is no connection-string fallback here: both storage ids must be non-empty and
            // equal, otherwise the mismatch message is added.
            if (!string.IsNullOrEmpty(StorageDomain.StorageStaticData.storage) && !string.IsNullOrEmpty(domainFromIrs.storage))
            {
                returnValue = (domainFromIrs.storage == StorageDomain.StorageStaticData.storage);
            }

            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_IMPORT_STORAGE_DOMAIN_CONFIG_NOT_MATCH.ToString());
            }

            return returnValue;
        }

    }
}
