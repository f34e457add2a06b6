using System;
using VdcCommon.Errors;
using System.Threading;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using System.Transactions;

namespace VdcBLL
{
    /// <summary>
    /// Creates the pool on a host from domains that already exist and makes the first data domain
    /// the master.
    /// </summary>
    [InternalCommand]
    internal class AddStoragePoolWithStoragesCommand : UpdateStoragePoolCommand
    {
        private Guid _masterStorageDomainId;
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal AddStoragePoolWithStoragesCommand(StoragePoolWithStoragesParameter parameters)
            : base(parameters)
        {
        }

        protected StoragePoolWithStoragesParameter StoragePoolWithStoragesParameterData => Parameters as StoragePoolWithStoragesParameter;

        protected override void ExecuteCommand()
        {
            // RequiresNew isolates the domain updates and pool creation, and they are rolled back
            // unless every step succeeds.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew,
                                           new TransactionOptions { IsolationLevel = TransactionIsolationLevel }))
            {
                if (UpdateStorageDomainsInDb())
                {
                    CalcStoragePoolStatusByDomainsStatus();

                    // as long as there is no up vds continue to select a candidate to create the pool with.
                    bool foundCandidate = false;
                    // Hosts are tried in turn; only the error StorageFailedCreatingStoragePool
                    // moves on to the next host.
                    foreach (VDS vds in AllRunningVdssInPool)
                    {
                        Vds = vds;

                        //try to establish a connection to TELVATIX storage.
                        foreach (Guid domainId in StoragePoolWithStoragesParameterData.Storages)
                        {
                            storage_domains domain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(domainId, StoragePool.id);
							// Every requested domain is connected on the candidate host before the
							// pool is created there.
							StorageHelperDirector.Instance[domain.storage_type].ConnectStorageToDomainByVdsId(domain, Vds.vds_id);
                        }

                        // try to create the pool
                        VDSReturnValue createRetVal = AddStoragePoolInIrs();
                        if (!createRetVal.Succeeded && createRetVal.VdsError.Code == VdcBllErrors.StoragePoolCreationError)
                        {
                            QLogger.Instance.WarnFormat("Error creating storage pool on vds {0} - continuing", vds.vds_name);
                        }
                        else
                        {
                            // Any other failure stops the search and fails the command, without
                            // trying the remaining hosts.
                            foundCandidate = createRetVal.Succeeded;
                            break;
                        }
                    }

                    // With no running hosts the loop never runs, so Succeeded stays false.
                    Succeeded = foundCandidate;
                }

                // only if we succeeded to create and activate everything without an exception will complete the transaction
                if (Succeeded)
                {
                    // the pool is made on the host: the domains locked for it are attached (InActive), as an attach leaves them
                    StoragePoolWithStoragesParameterData.Storages.ForEach(id => { storage_pool_iso_map map = DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(id, StoragePool.id); map.status = StorageDomainStatus.InActive; DbFacade.Instance.UpdateStoragePoolIsoMap(map); });
                    scope.Complete();
                }
            }

            // not in a transaction
            if (Succeeded)
            {
                // Activation runs after the scope is disposed, and each activation opens its own
                // transaction. Its failures do not undo the pool creation.
                ActivateStorageDomains();
            }
        }

        /// <summary>
        /// Binds each requested domain to the pool and locks it. This returns false if any domain
        /// is missing or if none of them is a data domain.
        /// </summary>
        private bool UpdateStorageDomainsInDb()
        {
            foreach (Guid domainId in StoragePoolWithStoragesParameterData.Storages)
            {
                storage_domains domain = DbFacade.Instance.GetStorageDomainsByIdWithoutStoragePool(domainId);
                if (domain != null)
                {
                    domain.storage_pool_id = StoragePool.id;
                    // Only the first data domain becomes master, and the master version is raised
                    // by exactly one.
                    if (_masterStorageDomainId == Guid.Empty && domain.storage_domain_type == StorageDomainType.Data)
                    {
                        StoragePool.master_domain_version++;
                        // the first data domain becomes the master domain of the pool
                        domain.storage_domain_type = StorageDomainType.Master;
                        _masterStorageDomainId = domain.id;
                        
                        // when we have the master domain update the storage pool in a different thread
                        // since it needs the irs to run and we are holding here the irs lock 
                        // (run here, in the pool's transaction before its status is set: on a pool thread it
                        // could land after that and put back the Uninitialized status it had read)
						new WaitCallback(delegate(Object o)
                        {
                            const int maxRetries = 10;
                            for (int retries = 0; retries < maxRetries; retries++)
                            {
                                try
                                {
									DbFacade.Instance.UpdateStoragePool(StoragePool);
                                }
                                catch (Exception ex)
                                {
                                    QLogger.Instance.ErrorFormat("AddStoragePoolWithStoragesCommand:UpdateStorageDomainsInDb - Could not save StoragePool {0} to DB, try number {1}",
                                        StoragePool.name, retries + 1);
                                    QLogger.Instance.Error(ex);
                                    continue;
                                }
                                break;
                            }
                        })(null);
                    }
					DbFacade.Instance.UpdateStorageDomain(domain.StorageStaticData);
                    // The status is set after the static data is saved, so it is written only
                    // through the iso map.
                    domain.status = StorageDomainStatus.Locked;
                    // The map row is updated if it exists and inserted otherwise, so a repeated
                    // run does not add duplicates.
                    if (DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(domain.id, StoragePool.id) != null)
                    {
                        DbFacade.Instance.UpdateStoragePoolIsoMap(domain.StoragePoolIsoMapData);
                    }
                    else
                    {
                        DbFacade.Instance.AddStoragePoolIsoMap(domain.StoragePoolIsoMapData);
                    }
                }
                else
                {
                    // we don't have the domain in the db - fail the command so we won't continue the transaction.
                    return false;
                }
            }
            return _masterStorageDomainId != Guid.Empty;
        }

        private VDSReturnValue AddStoragePoolInIrs()
        {
            return Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.CreateStoragePool,
                                                                new CreateStoragePoolVDSCommandParameters(
                                                                                        Vds.vds_id,
                                                                                        StoragePool.storage_pool_type,
                                                                                        StoragePool.id,
                                                                                        StoragePool.name,
                                                                                        _masterStorageDomainId,
                                                                                        StoragePoolWithStoragesParameterData.Storages,
                                                                                        StoragePool.master_domain_version));
        }

        /// <summary>
        /// Activation results are ignored, so this always returns true.
        /// </summary>
        private bool ActivateStorageDomains()
        {
            bool retVal = true; // change this if we don't want the create pool command to fail since we don't support cleanup.
            foreach (Guid domainId in StoragePoolWithStoragesParameterData.Storages)
            {
                StorageDomainPoolParametersBase activateStorageParams = new StorageDomainPoolParametersBase(domainId, StoragePool.id);
                activateStorageParams.SessionId = Parameters.SessionId;
                activateStorageParams.TransactionScopeOption = TransactionScopeOption.RequiresNew;
                Backend.Instance.RunAction(VdcActionType.ActivateStorageDomain, activateStorageParams);
            }
            return retVal;
        }

        /// <summary>
        /// An external request must include at least one data domain. ISO domains are scanned as
        /// well, but they do not affect the result.
        /// </summary>
        private bool CheckStorageDomainsInPool()
        {
            bool retVal = true;
            if (!StoragePoolWithStoragesParameterData.IsInternal)
            {
                // check that there is a data domain in the pool - only if we are not internal
                bool dataFound = false;
                bool isoFound = false;
                foreach (Guid domainId in StoragePoolWithStoragesParameterData.Storages)
                {
                    storage_domain_static domain = DbFacade.Instance.GetStorageDomainStaticById(domainId);
                    // This dereferences the domain without a null check, so every requested id
                    // must exist.
                    if (domain.storage_domain_type == StorageDomainType.Data)
                    {
                        dataFound = true;
                        if (isoFound)
                        {
                            break;
                        }
                    }
                    if (domain.storage_domain_type == StorageDomainType.ISO)
                    {
                        isoFound = true;
                        if (dataFound)
                        {
                            break;
                        }
                    }
                }

                retVal = dataFound;
                if (!retVal)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAINS_FROM_TWO_TYPES_NEEDED.ToString());
                }
            }

            return retVal;
        }

		protected override bool CanDoAction()
		{
			// The pool must still be Uninitialized, and a host must be found before the domains
			// are checked.
			bool retVal = base.CanDoAction() && CheckStoragePool() && CheckStoragePoolStatus(StoragePoolStatus.Uninitialized) && InitializeVds() && CheckStorageDomainsInPool();
			
			return retVal;
		}
	}
}
