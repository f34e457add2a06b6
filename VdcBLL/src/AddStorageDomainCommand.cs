/*
 * Base for commands that add a storage domain through a host. CanDoAction runs shared checks (name
 * length, unique name, ISO only on NFS, no Master type) and then the subclass hook CanAddDomain.
 * The default ExecuteCommand gives the domain a new id and inserts its static and dynamic rows. It
 * then creates the domain on the host with StorageArgs and, on success, copies the host's
 * statistics into the dynamic row. CheckExistingStorageDomain and
 * ConcreteCheckExistingStorageDomain serve subclasses that import domains already on storage.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class AddStorageDomainCommand : StorageDomainManagementCommandBase
    {
        #region c'tors
        /// <summary>
        /// Subclass-specific validation, called by CanDoAction only after every shared check has
        /// passed.
        /// </summary>
        protected abstract bool CanAddDomain();

        internal AddStorageDomainCommand(StorageDomainManagementParameter parameters) : base(parameters)
        {
            // VdsId is used directly by the host queries in CheckExistingStorageDomain.
            VdsId = parameters.VdsId;
        }

        #endregion

        protected void InitializeStorageDomain()
        {
            // A fresh id replaces whatever the parameter carried; this must run before the insert,
            // since both the static and the dynamic row use it.
            StorageDomain.id = Guid.NewGuid();
        }

        protected bool AddStorageDomainInIrs()
        {
            // Only the host command's Succeeded flag is returned; its return value is not read.
            return Backend.Instance.ResourceManager.RunVdsCommand(
                                            VDSCommandType.CreateStorageDomain,
                                            new CreateStorageDomainVDSCommandParameters(Vds.vds_id, StorageDomain.StorageStaticData, StorageArgs)
                                        ).Succeeded;
        }

        protected void AddStorageDomainInDb()
        {
            DbFacade.Instance.AddStorageDomain(StorageDomain.StorageStaticData);
            // The dynamic row starts with nulls apart from the domain id, and
            // UpdateStorageDomainDynamicFromIrs fills it later.
            DbFacade.Instance.InsertStorageDomainDynamic(new storage_domain_dynamic(null, StorageDomain.id, null));

            // The new domain id becomes the action's return value, and it is set even if a later
            // host step fails.
            ReturnValue.ActionReturnValue = StorageDomain.id;

        }

        protected void UpdateStorageDomainDynamicFromIrs()
        {
            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                                VDSCommandType.GetStorageDomainStats,
                                                new GetStorageDomainStatsVDSCommandParameters(Vds.vds_id, StorageDomain.id));
            // Casts the host reply to storage_domains and writes only its dynamic part.
            storage_domains domainUpdate = (storage_domains)retVal.ReturnValue;
            DbFacade.Instance.UpdateStorageDomainDynamyc(domainUpdate.StorageDynamicData);
        }

        protected override void ExecuteCommand()
        {
            InitializeStorageDomain();
            // The database insert comes before the host create; if the create fails, the rows
            // remain and Succeeded stays false.
            AddStorageDomainInDb();

            if (AddStorageDomainInIrs())
            {
                UpdateStorageDomainDynamicFromIrs();
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_ADD_STORAGE_DOMAIN_FAILED;
                }
                return AuditLogType.USER_ADD_STORAGE_DOMAIN;
            }
        }

        protected override bool CanDoAction()
        {
            // This generic illegal-object message is added before any check runs.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_ADD_STORAGE_OBJECT_ILLEGAL.ToString());
            // Short-circuit order: the base checks, then InitializeVds, then name length; each
            // later check runs only while returnValue is still true.
            bool returnValue = base.CanDoAction()
                                && InitializeVds()
                                && CheckStorageDomainNameLengthValid();

            if (returnValue && IsStorageWithSameNameExists())
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_ADD_NAME_ALREADY_USED.ToString());
                returnValue = false;
            }

            // ISO domains are accepted only on NFS storage.
            if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.ISO && StorageDomain.storage_type != StorageType.NFS)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ILLEGAL_STORAGE_FORMAT.ToString());
                returnValue = false;
            }

            // A domain cannot be added directly as Master; it gets the same message as the ISO
            // case.
            if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.Master)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ILLEGAL_STORAGE_FORMAT.ToString());
                returnValue = false;
            }

            return returnValue && CanAddDomain();
        }

        protected bool CheckExistingStorageDomain()
        {
            bool returnValue = true;
            // check that storage does not exist
            if (DbFacade.Instance.GetStorageDomainStaticById(StorageDomain.id) != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NON_EXISTENT_STORAGE_EXISTS.ToString());
                returnValue = false;
            }

            // check that storage exists in repository
            if (returnValue)
            {
                // Asks the host for the domains it sees for this storage type and domain type,
                // passing an empty pool id and an empty string.
                VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                                    VDSCommandType.HSMGetStorageDomainsList,
                                                    new HSMGetStorageDomainsListVDSCommandParameters(VdsId,Guid.Empty, StorageDomain.storage_type, 
                                                                                                     StorageDomain.storage_domain_type, string.Empty));
                List<Guid> idsList = (List<Guid>)retVal.ReturnValue;
                // The requested id must be among the ids the host reports.
                if (!idsList.Contains(StorageDomain.id))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_STORAGE_DOMAIN_NOT_EXISTS.ToString());
                    returnValue = false;
                }
                // check that domaan type matches, ISO, Export & data
                else
                {
                    VDSReturnValue domainRetVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                                    VDSCommandType.HSMGetStorageDomainInfo,
                                                    new HSMGetStorageDomainInfoVDSCommandParameters(VdsId, StorageDomain.id));
                    storage_domain_static domain = (storage_domain_static)domainRetVal.ReturnValue;
                    // A null reply from the host skips the type comparison, and that null is still
                    // passed to ConcreteCheckExistingStorageDomain.
                    if (domain != null && domain.storage_domain_type != StorageDomain.storage_domain_type)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.IMPORTED_STORAGE_DOMAIN_TYPE_NOT_MATCH.ToString());
                        returnValue = false;
                    }

                    // additional check, virtual method
                    returnValue = returnValue && ConcreteCheckExistingStorageDomain(domain);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The default hook accepts any domain; the NFS and SAN import commands override it to
        /// compare storage details.
        /// </summary>
        protected virtual bool ConcreteCheckExistingStorageDomain(storage_domain_static domainFromIrs)
        {
            return true;
        }

        protected virtual string StorageArgs
        {
            get
            {
                // By default the host create call receives the raw storage value; the NFS command
                // overrides this with the connection string.
                return StorageDomain.storage;
            }
        }
    }
}
