/*
 * Adds a new NFS storage domain whose storage field holds a storage server connection id.
 * CanAddDomain validates that id with CheckStorageConnection, and StorageArgs resolves it to the
 * connection string passed to the host when the domain is created.
 */
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class AddNFSStorageDomainCommand : AddStorageDomainCommand
    {
        #region c'tors

        internal AddNFSStorageDomainCommand(StorageDomainManagementParameter parameters) : base(parameters)
        {
        }

        #endregion

        protected override bool CanAddDomain()
        {
            bool returnValue = CheckStorageConnection(StorageDomain.storage);
            return returnValue;
        }

        protected override string StorageArgs
        {
            get
            {
                // Looks up the connection record by id; the base ExecuteCommand sends this string
                // in the create-domain command.
                return DbFacade.Instance.GetStorageServerConnectionById(StorageDomain.storage).connection;
            }
        }

    }
}
