/*
 * Removes a storage pool together with its networks and domains. CanDoAction requires the pool to
 * exist and not be Up, and picks a host unless the pool is Uninitialized. It rejects pools with
 * inactive domains, or with data or master domains holding snapshots. ExecuteCommand deletes the
 * networks and connects running hosts to the master domain. It detaches every other domain, turns
 * the master back into an unattached data domain, destroys the pool on the host side and
 * disconnects the hosts. Finally it deletes the pool row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class RemoveStoragePoolCommand : StorageHandlingCommandBase
    {
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal RemoveStoragePoolCommand(StoragePoolParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            RemoveDefaultNetwork();

			// Domains are sorted by type in descending order, which fixes the order in which the
			// non-master domains are detached below.
			List<storage_domains> storageDomains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id)
				.OrderByDescending(s => s.storage_domain_type).ToList();

            if (storageDomains.Count > 0)
            {
                IEnumerable<storage_domains> storageDomainsEnumerable = from a in storageDomains
													   where a.storage_domain_type == StorageDomainType.Master
                                                       select a;
                // First() throws InvalidOperationException when the pool has domains but none of
                // them is a master.
                storage_domains master = storageDomainsEnumerable.First();

                // try to connect each and every host
                foreach (VDS vds in AllRunningVdssInPool)
                {
                    // Each running host must reach the master domain before the detaches and the
                    // destroy call that follow.
                    StorageHelperDirector.Instance[StoragePool.storage_pool_type].ConnectStorageToDomainByVdsId(master, vds.vds_id);
                }
	
				foreach (storage_domains currDomain in storageDomains)
                {
					if (currDomain.storage_domain_type != StorageDomainType.Master)
                    {
						// RemoveLast and DestroyingPool are set on every detach. If one fails, the
						// method returns at once, so the master is left as is and the pool row is
						// not removed.
						if (!Backend.Instance.RunAction(VdcActionType.DetachStorageDomainFromPool,
														new DetachStorageDomainFromPoolParameters(currDomain.id, StoragePool.id) { RemoveLast = true, DestroyingPool = true }).Succeeded)
						{
							return;
						}
					}
                }

                // The master's map is removed and its type reset to Data before the destroy call,
                // so the domain survives as a plain data domain.
                DbFacade.Instance.RemoveStoragePoolIsoMap(StoragePool.id, master.id);
                master.storage_domain_type = StorageDomainType.Data;
                DbFacade.Instance.UpdateStorageDomain(master.StorageStaticData);

                // Succeeded comes only from the destroy call; connect and disconnect results are
                // not checked.
                Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DestroyStoragePool,
                                 new IrsBaseVDSCommandParameters(
                                     StoragePool.id)).Succeeded;

                // disconnect all hosts
                foreach (VDS vds in AllRunningVdssInPool)
                {
                    // Uses the same pool-type helper as the connect loop above.
                    StorageHelperDirector.Instance[StoragePool.storage_pool_type].DisconnectStorageFromDomainByVdsId(master, vds.vds_id);
                }
            }
            else
            {
                // A pool with no domains has nothing to detach or destroy, so removal counts as
                // success.
                Succeeded = true;
            }

            // even if the operations above failed, remove it anyway, and let the backend and the domain monitoring re cover afterwards
            DbFacade.Instance.RemoveStoragePool(StoragePool.id);
        }

        protected void RemoveDefaultNetwork()
        {
            // StoragePoolId is nullable; without a value, no networks are removed.
            if (base.StoragePoolId != null)
            {
                List<network> networks = DbFacade.Instance.GetNetworksByStoragePoolId(StoragePoolId.Value);
                foreach (network network in networks)
                {
                    DbFacade.Instance.removeNetwork(network.id);
                }
            }
        }

        protected override bool CanDoAction()
        {
            // Short-circuits: a missing pool skips the status check.
            bool retVal = base.CanDoAction() && CheckStoragePool() && CheckStoragePoolStatusNotEqual(StoragePoolStatus.Up);

            // Both messages are added whatever the checks returned.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_LOCKED_OBJECT.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_NOT_EXIST.ToString());

            if (retVal)
            {
                // An Uninitialized pool skips host selection and keeps retVal true.
                if (StoragePool.status != StoragePoolStatus.Uninitialized)
                {
                    retVal = InitializeVds();
                }

                List<storage_domains> storageDomains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id);

                // Check images status
                if (retVal)
                {
                    // Any single InActive domain blocks removal. A domain whose status has no
                    // value makes .Value throw.
                    if ((from dom in storageDomains where (dom.status.Value == StorageDomainStatus.InActive) select dom).Count() > 0)
                    {
                        retVal = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAINS_IN_POOL_INACTIVE.ToString());
                    }
                }

                // Check snapshots status
                if (retVal)
                {
                    foreach (storage_domains currDomain in storageDomains)
                    {
                        if (currDomain.storage_domain_type == StorageDomainType.Master ||
                            currDomain.storage_domain_type == StorageDomainType.Data)
                        {
                            // The first data or master domain with snapshots stops the loop with
                            // one message.
                            if (DbFacade.Instance.GetSnapshotsByStorageDomainId(currDomain.id).Count > 0)
                            {
								retVal = false;
                                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_IN_POOL_CONTAINS_SNAPSHOTS.ToString());
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.SYSTEM_REMOVE_STORAGE_POOL
                                    : AuditLogType.SYSTEM_REMOVE_STORAGE_POOL_FAILED;
            }
        }
    }
}
