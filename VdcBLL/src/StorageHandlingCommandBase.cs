/*
 * Base class for storage-pool commands: it takes the pool id from the parameters and offers shared
 * checks and lookups for that pool. The validation helpers return false on failure and usually add
 * a CanDoAction message, so derived commands can chain them and collect reasons. Running hosts are
 * found with a Search query on the pool name. CalcStoragePoolStatusByDomainsStatus recomputes the
 * pool status from its master domain and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class StorageHandlingCommandBase : CommandBase
    {
        /// <summary>
        /// Search texts whose {0} is filled with a pool or cluster name through String.Format.
        /// </summary>
        internal const string UpVdssInStoragePoolQuery = "HOST: status = UP and DATACENTER = {0}";
        internal const string UpVdssInCluster = "HOST: status = UP and CLUSTER = {0}";
        internal const string DesktopsInStoragePoolQuery = "VMS: DATACENTER = {0}";

        internal StorageHandlingCommandBase(StoragePoolParametersBase parameters)
            : base(parameters)
        {
            // An empty pool id in the parameters leaves StoragePoolId unset.
            if (StoragePoolParametersBaseData != null && StoragePoolParametersBaseData.StoragePoolId != Guid.Empty)
            {
                StoragePoolId = StoragePoolParametersBaseData.StoragePoolId;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when no pool is loaded.
        /// </summary>
        public override string StoragePoolName
        {
            get
            {
                if (StoragePool != null)
                {
                    return StoragePool.name;
                }
                return string.Empty;
            }
        }

        internal static List<VDS> GetAllRunningVdssInPool(storage_pool pool)
        {
            var ids = new List<VDS>();
            // MaxCount is Int32.MaxValue so the search returns every up host; only VDS items are
            // kept from the result.
            var paramerters = new SearchParameters(String.Format(UpVdssInStoragePoolQuery, pool.name), SearchType.VDS) { MaxCount = Int32.MaxValue };
            var vdssUP_QR = Backend.Instance.RunQuery(VdcQueryType.Search, paramerters);

            IEnumerable<IVdcQueryable> res = (IEnumerable<IVdcQueryable>)vdssUP_QR.ReturnValue;
            foreach (var r in res)
            {
                if (r is VDS)
                {
                    ids.Add((VDS)r);
                }
            }

            return ids;
        }

        /// <summary>
        /// Runs a fresh search on every read.
        /// </summary>
        protected List<VDS> AllRunningVdssInPool
        {
            get
            {
                return GetAllRunningVdssInPool(StoragePool);
            }
        }

        protected StoragePoolParametersBase StoragePoolParametersBaseData
        {
            get
            {
                return Parameters as StoragePoolParametersBase;
            }
        }

        /// <summary>
        /// Guid.Empty when no pool is loaded; otherwise the master domain id is read from the
        /// database on each call.
        /// </summary>
        protected Guid MasterDomainIdFromDb
        {
            get
            {
                if (StoragePool != null)
                {
                    return DbFacade.Instance.GetMasterStorageDomainByPoolId(StoragePool.id);
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Function sets the VDS property
        /// </summary>
        protected bool InitializeVds()
        {
            bool result = true;
            // When no host is set, the first up host in the pool is chosen. If none is up, a
            // message is added and false is returned.
            if (Vds == null)
            {
                SearchParameters paramerters = new SearchParameters(String.Format(UpVdssInStoragePoolQuery, StoragePool.name), SearchType.VDS) { MaxCount = Int32.MaxValue };
                VdcQueryReturnValue upHosts = Backend.Instance.RunQuery(VdcQueryType.Search, paramerters);

                Vds = (upHosts.ReturnValue as IEnumerable<IVdcQueryable>).FirstOrDefault() as VDS;

                if (Vds == null)
                {
                    result = false;
                    ReturnValue.CanDoActionMessages.Add((VdcBllMessages.VDS_CANNOT_FIND_VDS_TO_RUN_COMMAND).ToString());
                }
            }
            return result;
        }

        protected bool CheckStoragePool()
        {
            bool result = false;
            // Returns false without a message when StoragePool is null. A message is added only
            // when the pool is not found in the database.
            if (StoragePool != null)
            {
                result = DbFacade.Instance.GetStoragePoolById(StoragePool.id) != null;
                if (!result)
                {
                    ReturnValue.CanDoActionMessages.Add((VdcBllMessages.ACTION_TYPE_FAILED_DATACENTER_NOT_EXIST).ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Function to check whether the current storage status equals to <param name="status"/>.
        /// </summary>
        /// <returns>True if statuses are equal otherwise returns false.</returns>
        protected bool CheckStoragePoolStatus(StoragePoolStatus status)
        {
            bool result = false;
            if (StoragePool != null)
            {
                storage_pool pool = DbFacade.Instance.GetStoragePoolById(StoragePool.id);
                // The pool is reloaded from the database, so the stored status is compared rather
                // than the cached StoragePool's.
                result = (pool.status == status);
                // The illegal-status message is added at most once, even if several status checks
                // fail.
                if (!result && !ReturnValue.CanDoActionMessages.Contains((VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_STATUS_ILLEGAL).ToString()))
                {
                    ReturnValue.CanDoActionMessages.Add((VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_STATUS_ILLEGAL).ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Function to check whether the current storage status not equals to <param name="status"/>.
        /// </summary>
        /// <returns>True if statuses are not equal otherwise returns false.</returns>
        protected bool CheckStoragePoolStatusNotEqual(StoragePoolStatus status)
        {
            bool result = false;
            if (StoragePool != null)
            {
                storage_pool pool = DbFacade.Instance.GetStoragePoolById(StoragePool.id);
                result = (pool.status != status);
                if (!result && !ReturnValue.CanDoActionMessages.Contains((VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_STATUS_ILLEGAL).ToString()))
                {
                    ReturnValue.CanDoActionMessages.Add((VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_STATUS_ILLEGAL).ToString());
                }
            }
            return result;
        }

        protected void CalcStoragePoolStatusByDomainsStatus()
        {
            List<storage_domains> storageDomains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id);

            storage_domains masterStorageDomain = storageDomains.Where(a => a.storage_domain_type == StorageDomainType.Master).FirstOrDefault();

            // Mapping from the master domain: InActive gives Contend, Active gives Up, any other
            // status gives NotOperational, and no master domain gives Uninitialized.
            StoragePoolStatus newStoragePoolStatus = masterStorageDomain != null ? masterStorageDomain.status == StorageDomainStatus.InActive ? StoragePoolStatus.Contend : masterStorageDomain.status == StorageDomainStatus.Active ? StoragePoolStatus.Up : StoragePoolStatus.NotOperational : StoragePoolStatus.Uninitialized;

            if (newStoragePoolStatus != StoragePool.status)
            {
                StoragePool.status = newStoragePoolStatus;

                // The SPM host id is taken from the database copy so this update does not
                // overwrite it with the in-memory value. It is then cleared for an Uninitialized
                // pool.
                storage_pool oldPool = DbFacade.Instance.GetStoragePoolById(StoragePool.id);

                if (StoragePool.spm_vds_id != oldPool.spm_vds_id)
                {
                    StoragePool.spm_vds_id = oldPool.spm_vds_id;
                }

                if (StoragePool.status == StoragePoolStatus.Uninitialized)
                {
                    StoragePool.spm_vds_id = null;
                }

                // The database is written and the status handler notified only when the status
                // changed.
                DbFacade.Instance.UpdateStoragePool(StoragePool);
                StoragePoolStatusHandler.PoolStatusChanged(StoragePool.id, StoragePool.status);
            }
        }

        /// <summary>
        /// Check if <c>StoragePoolName</c> length is valid.
        /// This check is done based on the values specified in config file (key "StoragePoolNameSizeLimit").
        /// </summary>
        /// <returns>
        /// Returns false if StoragePool name length is longer than the length specified in config file.
        /// Otherwise return true.
        /// </returns>
        protected bool CheckStoragePoolNameLengthValid()
        {
            bool returnValue = true;
            // Names longer than the StoragePoolNameSizeLimit setting fail; a name exactly at the
            // limit passes.
            if (StoragePool.name.Length > Config.GetValue<int>(ConfigValues.StoragePoolNameSizeLimit))
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add((VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_EXIST).ToString());
            }
            return returnValue;
        }
    }
}
