/*
 * Registers an NFS storage domain that already exists on the storage side. Validation requires the
 * host to report the domain and its connection details to match the request. Execution only writes
 * database records and creates no storage. ExecuteCommand first makes sure a storage server
 * connection id is set, then uses the base class's AddStorageDomainInDb and
 * UpdateStorageDomainDynamicFromIrs to store the domain and its statistics.
 */
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class AddExistingNFSStorageDomainCommand : AddNFSStorageDomainCommand
    {
        #region c'tors

        internal AddExistingNFSStorageDomainCommand(StorageDomainManagementParameter parameters) : base(parameters)
        {
        }

        #endregion

        /// <summary>
        /// Replaces the NFS connection check with CheckExistingStorageDomain, which ends by calling
        /// ConcreteCheckExistingStorageDomain below.
        /// </summary>
        protected override bool CanAddDomain()
        {
            return CheckExistingStorageDomain();
        }

        protected override void ExecuteCommand()
        {
            // With no connection id, another action creates a storage server connection and its
            // return value becomes the id; this happens before AddStorageDomainInDb so the stored
            // row carries it.
            if (string.IsNullOrEmpty(StorageDomain.storage))
            {
                StorageDomain.storage = (string)Backend.Instance.RunAction(VdcActionType.AddStorageServerConnection,
                                            new StorageServerConnectionParametersBase(StorageDomain.StorageStaticData.Connection, Vds.vds_id)).ActionReturnValue;
            }

            AddStorageDomainInDb();
            UpdateStorageDomainDynamicFromIrs();
            Succeeded = true;
        }

        protected override bool ConcreteCheckExistingStorageDomain(storage_domain_static domainFromIrs)
        {
            bool returnValue = false;
            // When neither side has a storage id, the connection strings are compared; when both
            // have one, the ids must be equal; if only one side has an id, the result stays false.
            if (string.IsNullOrEmpty(StorageDomain.StorageStaticData.storage)
                    && string.IsNullOrEmpty(domainFromIrs.storage)
                    && domainFromIrs.Connection != null
                    && StorageDomain.StorageStaticData.Connection != null)
            {
                // compare the connection string, even if connection ids don't match
                returnValue = (domainFromIrs.Connection.connection == StorageDomain.StorageStaticData.Connection.connection);
            }
            else if (!string.IsNullOrEmpty(StorageDomain.StorageStaticData.storage) && !string.IsNullOrEmpty(domainFromIrs.storage))
            {
                returnValue = (domainFromIrs.storage == StorageDomain.StorageStaticData.storage);
            }

            if (!returnValue)
            {
                // Any mismatch, including the mixed case, adds the config-not-match message.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_IMPORT_STORAGE_DOMAIN_CONFIG_NOT_MATCH.ToString());
            }

            return returnValue;
        }
    }
}
