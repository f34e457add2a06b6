/*
 * Base for storage domain management commands whose domain comes from the parameters. The
 * StorageDomain getter lazily creates a storage_domains object and sets its static data from the
 * parameter on every read. IsStorageWithSameNameExists checks the name against the database.
 */
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class StorageDomainManagementCommandBase : StorageDomainCommandBase
    {
        internal StorageDomainManagementCommandBase(StorageDomainManagementParameter parameters)
            : base(parameters)
        {
        }

        protected StorageDomainManagementParameter StorageDomainManagementParameterData
        {
            get { return Parameters as StorageDomainManagementParameter; }
        }

        public override storage_domains StorageDomain
        {
            get
            {
                if (base.StorageDomain == null)
                {
                    base.StorageDomain = new storage_domains();
                }
                // Reassigned on every read, so the static data always comes from the current
                // parameter value.
                base.StorageDomain.StorageStaticData = StorageDomainManagementParameterData.StorageDomain;
                return base.StorageDomain;
            }
        }

        protected bool IsStorageWithSameNameExists()
        {
            // A domain with the same name found by the database lookup counts as a clash.
            return (DbFacade.Instance.GetStorageDomainStaticByName(StorageDomain.storage_name) != null);
        }
    }
}
