/*
 * Builds per-host storage work for a pool and domain: a factory receives positional parameters
 * through Initialize and then creates operations whose Execute(iterationId) acts on the host at
 * that index of the host list. Initialize must run before CreateSingleAsyncOperation, or the
 * operations receive null host, domain and pool references. Every operation from one factory
 * shares the same host list, domain and pool objects. The refresh-pool operations also share one
 * list that collects failed host IDs. The operations connect storage, connect or refresh the pool,
 * or disconnect storage or the pool, and they log exceptions instead of rethrowing them, so one
 * host's failure does not end the others.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    #region Factories

    /// <summary>
    /// Base for factories that receive positional ArrayList parameters. Index 0 is the host list, 1
    /// the storage domain and 2 the pool, and subclasses read from index 3 on.
    /// </summary>
    internal abstract class ActivateDeactivateSingleAsyncOperationFactory : ISingleAsyncOperationFactory
    {
        /// <summary>
        /// These three fields stay null until Initialize assigns them from indexes 0 to 2.
        /// </summary>
        private List<VDS> _vdss;
        private storage_domains _storageDomain;
        private storage_pool _storagePool;
        /// <summary>
        /// Each call builds a new operation around the current field values, so one Initialize can
        /// serve every iteration.
        /// </summary>
        public abstract ISingleAsyncOperation CreateSingleAsyncOperation();

        protected List<VDS> Vdss
        {
            get { return _vdss; }
        }

        protected storage_domains StorageDomain
        {
            get { return _storageDomain; }
        }

        protected storage_pool StoragePool
        {
            get { return _storagePool; }
        }

        /// <summary>
        /// A wrong type at any index throws InvalidOperationException. A list shorter than 3 makes
        /// the indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public virtual void Initialize(System.Collections.ArrayList parameters)
        {
            // The is test is false for null, so a null entry also throws
            // InvalidOperationException.
            if (!(parameters[0] is List<VDS>)) { throw new InvalidOperationException(); }
            _vdss = (List<VDS>)parameters[0];

            if (!(parameters[1] is storage_domains)) { throw new InvalidOperationException(); }
            _storageDomain = (storage_domains)parameters[1];

            if (!(parameters[2] is storage_pool)) { throw new InvalidOperationException(); }
            _storagePool = (storage_pool)parameters[2];
        }
    }

    /// <summary>
    /// Reads nothing past index 2, so a three-entry list is enough.
    /// </summary>
    internal class ConnectSingleAsyncOperationFactory : ActivateDeactivateSingleAsyncOperationFactory
    {
        public override ISingleAsyncOperation CreateSingleAsyncOperation()
        {
            return new ConnectSingleAsyncOperation(Vdss, StorageDomain, StoragePool);
        }
    }

    internal class RefreshPoolSingleAsyncOperationFactory : ActivateDeactivateSingleAsyncOperationFactory
    {
        /// <summary>
        /// This one list is handed to every operation this factory creates, so the hosts of all
        /// iterations collect into it.
        /// </summary>
        private List<int> _vdsIdsToSetNonOperational;

        /// <summary>
        /// Needs at least four entries; a three-entry list makes the index 3 lookup throw
        /// ArgumentOutOfRangeException after the base fields are already set.
        /// </summary>
        public override void Initialize(System.Collections.ArrayList parameters)
        {
            base.Initialize(parameters);
            if (!(parameters[3] is List<int>)) { throw new InvalidOperationException(); }
            _vdsIdsToSetNonOperational = (List<int>)parameters[3];
        }

        public override ISingleAsyncOperation CreateSingleAsyncOperation()
        {
            // The list is passed by reference and the operations lock on it while adding, because
            // iterations may run concurrently.
            return new RefreshPoolSingleAsyncOperation(Vdss, StorageDomain, StoragePool, ref _vdsIdsToSetNonOperational);
        }
    }

    internal class RefreshStoragePoolAndDisconnectAsyncOperationFactory : ActivateDeactivateSingleAsyncOperationFactory
    {
        public override ISingleAsyncOperation CreateSingleAsyncOperation()
        {
            return new RefreshStoragePoolAndDisconnectAsyncOperation(Vdss, StorageDomain, StoragePool);
        }
    }

    internal class AfterDeactivateSingleAsyncOperationFactory : ActivateDeactivateSingleAsyncOperationFactory
    {
        /// <summary>
        /// Both stay at their defaults, false and Guid.Empty, until Initialize reads indexes 3 and
        /// 4.
        /// </summary>
        private bool _isLastMaster;
        private Guid _newMasterStorageDomainId;

        public override ISingleAsyncOperation CreateSingleAsyncOperation()
        {
            return new AfterDeactivateSingleAsyncOperation(Vdss, StorageDomain, StoragePool, _isLastMaster, _newMasterStorageDomainId);
        }

        public override void Initialize(System.Collections.ArrayList parameters)
        {
            base.Initialize(parameters);
            // The boxed value at index 3 must be a bool, and index 4 must be a Guid, so this
            // factory needs at least five entries.
            if (!(parameters[3] is bool)) { throw new InvalidOperationException(); }
            _isLastMaster = (bool) parameters[3];
            // Guid.Empty passes this check; the operation then looks up the master domain in the
            // database instead.
            if (!(parameters[4] is Guid)) { throw new InvalidOperationException(); }
            _newMasterStorageDomainId = (Guid)parameters[4];
        }
    }

    internal class DisconnectStoragePoolAsyncOperationFactory : ActivateDeactivateSingleAsyncOperationFactory
    {
        public override ISingleAsyncOperation CreateSingleAsyncOperation()
        {
            return new DisconnectStoragePoolAsyncOperation(Vdss, StorageDomain, StoragePool);
        }
    }

    #endregion

    #region AsyncOperations

    /// <summary>
    /// One Execute call handles one host: iterationId indexes into Vdss and must be less than its
    /// count.
    /// </summary>
    internal abstract class ActivateDeactivateSingleAsyncOperation : ISingleAsyncOperation
    {
        /// <summary>
        /// The operation only reads these references, so sharing the same objects across concurrent
        /// iterations does not change them here.
        /// </summary>
        private readonly storage_domains _domain;
        private readonly storage_pool _pool;
        private readonly List<VDS> _vdss;

        internal ActivateDeactivateSingleAsyncOperation(List<VDS> vdss, storage_domains domain,
                                                        storage_pool storagePool)
        {
            _vdss = vdss;
            _domain = domain;
            _pool = storagePool;
        }

        protected storage_domains StorageDomain
        {
            get { return _domain; }
        }

        protected storage_pool StoragePool
        {
            get { return _pool; }
        }

        protected List<VDS> Vdss
        {
            get { return _vdss; }
        }

        /// <summary>
        /// iterationId picks the host. A value of 2 with a three-host list acts on Vdss[2], the
        /// third host.
        /// </summary>
        public abstract void Execute(int iterationId);
    }

    internal class ConnectSingleAsyncOperation : ActivateDeactivateSingleAsyncOperation
    {
        internal ConnectSingleAsyncOperation(List<VDS> vdss, storage_domains domain, storage_pool storagePool)
            : base(vdss, domain, storagePool)
        {
        }

        /// <summary>
        /// Connection failures are only logged, so one host's failure does not stop the other
        /// iterations.
        /// </summary>
        public override void Execute(int iterationId)
        {
            try
            {
                // The storage helper is chosen by the domain's storage_type, so the connect logic
                // differs per storage kind.
                StorageHelperDirector.Instance[StorageDomain.storage_type].ConnectStorageToDomainByVdsId(StorageDomain,
                                                                                                     Vdss[iterationId].
                                                                                                         vds_id);
            }
            catch (Exception exc)
            {
                QLogger.Instance.ErrorFormat("Failed to connect host {0} to storage pool {1}. Exception: {2}", Vdss[iterationId].vds_name, StoragePool.name, exc);
            }
        }
    }

    internal class RefreshPoolSingleAsyncOperation : ActivateDeactivateSingleAsyncOperation
    {
        /// <summary>
        /// Only the list object is stored. The ref parameter changes nothing beyond the
        /// constructor, and adds here reach the same list the factory holds.
        /// </summary>
        private readonly List<int> _vdsIdsToSetNonOperational;

        internal RefreshPoolSingleAsyncOperation(List<VDS> vdss, storage_domains domain, storage_pool storagePool,
                                                 ref List<int> vdssIdsToSetNonoperational)
            : base(vdss, domain, storagePool)
        {
            _vdsIdsToSetNonOperational = vdssIdsToSetNonoperational;
        }

        public override void Execute(int iterationId)
        {
            try
            {
                // The master domain is read from the database on each iteration and passed to the
                // host with the pool's master version.
                Guid masterStorageDomain = DbFacade.Instance.GetMasterStorageDomainByPoolId(StoragePool.id);

                // Setting pool to connected
                if (StorageDomain.storage_domain_type == StorageDomainType.Data || StorageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    // This inner catch takes any exception from ConnectStoragePool, so a failed
                    // pool connect marks the host instead of reaching the outer catch. The outer
                    // catch still covers the master lookup and the refresh branch.
                    try
                    {
                        // The host's vds_spm_id and the pool's master_domain_version are cast to
                        // int for the command parameters.
                        Backend.Instance.ResourceManager.RunVdsCommand(
                            VdcCommon.VDSCommands.VDSCommandType.ConnectStoragePool,
                            new ConnectStoragePoolVDSCommandParameters(Vdss[iterationId].vds_id,
                                                                       StoragePool.id,
                                                                       (int)Vdss[iterationId].vds_spm_id,
                                                                       masterStorageDomain,
                                                                       (int)StoragePool.master_domain_version));
                    }
                    catch
                    {
                        QLogger.Instance.ErrorFormat("Could not connect vds {0} to pool {1} - moving host to non-operational", Vdss[iterationId].vds_name, StoragePool.name);
                        // The lock is taken on the shared list itself, so every operation from the
                        // same factory serializes on one object.
                        lock (_vdsIdsToSetNonOperational)
                        {
                            _vdsIdsToSetNonOperational.Add(Vdss[iterationId].vds_id);
                        }
                    }
                }
                else
                {
                    // if backup storage domain - refresh only to ensure metadata structure
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VdcCommon.VDSCommands.VDSCommandType.RefreshStoragePool,
                        new RefreshStoragePoolVDSCommandParameters(Vdss[iterationId].vds_id,
                                                                   StoragePool.id,
                                                                   masterStorageDomain,
                                                                   (int)StoragePool.master_domain_version));

                    // This line is reached only if the refresh call did not throw.
                    QLogger.Instance.InfoFormat("Refreshed vds {0} in pool {1}", Vdss[iterationId].vds_name, StoragePool.name);
                }
            }
            catch (Exception exc)
            {
                // Exceptions from the database lookup or the refresh branch end here. The host is
                // then logged but not added to the non-operational list.
                QLogger.Instance.ErrorFormat("Failed to connect/refresh storagePool. Host {0} to storage pool {1}. Exception: {2}", Vdss[iterationId].vds_name,
                                             StoragePool.name,
                                             exc);
            }
        }
    }


    internal class AfterDeactivateSingleAsyncOperation : ActivateDeactivateSingleAsyncOperation
    {
        /// <summary>
        /// These values are copied from the factory, so they are the same for every host handled by
        /// these operations.
        /// </summary>
        private readonly bool _isLastMaster;
        private readonly Guid _newMasterStorageDomainId;

        public AfterDeactivateSingleAsyncOperation(List<VDS> vdss, storage_domains domain,
                                                   storage_pool storagePool, bool isLastMaster, Guid newMasterStorageDomain)
            : base(vdss, domain, storagePool)
        {
            _isLastMaster = isLastMaster;
            _newMasterStorageDomainId = newMasterStorageDomain;
        }

        /// <summary>
        /// Refreshes the pool unless this domain was the last master, then disconnects the domain's
        /// storage from the host only if it is not SPM.
        /// </summary>
        public override void Execute(int iterationId)
        {
            try
            {
                QLogger.Instance.InfoFormat("After deactivate treatment vds: {0},pool {1}",
                                             Vdss[iterationId].vds_name, StoragePool.name);
                // Refresh pool
                // if it is not last master - call refresh to update new master
                if (!_isLastMaster)
                {
                    // If the new master ID is Guid.Empty, the pool's master domain is read from
                    // the database. Any other ID is passed as given, without a lookup.
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VdcCommon.VDSCommands.VDSCommandType.RefreshStoragePool,
                        new RefreshStoragePoolVDSCommandParameters(Vdss[iterationId].vds_id, StoragePool.id,
                                                                   _newMasterStorageDomainId!=Guid.Empty ? _newMasterStorageDomainId : DbFacade.Instance.GetMasterStorageDomainByPoolId(StoragePool.id),
                                                                   (int) StoragePool.master_domain_version));                    
                }
                
                // Any spm_status other than None keeps the host's storage connection. Because this
                // check shares the try block, a throwing refresh also skips the disconnect.
                if (Vdss[iterationId].spm_status == VdsSpmStatus.None)
                {
                    // host is not SPM - disconnect it
                    StorageHelperDirector.Instance[StorageDomain.storage_type].DisconnectStorageFromDomainByVdsId(StorageDomain,
                                                                                                     Vdss[iterationId].
                                                                                                         vds_id);
                }
            }
            catch (Exception exc)
            {
                // The message names the refresh, but exceptions from the disconnect are caught and
                // logged here too.
                QLogger.Instance.ErrorFormat("Failed to refresh storagePool. Host {0} to storage pool {1}. Exception: {2}", Vdss[iterationId].vds_name,
                                             StoragePool.name,
                                             exc);
            }
        }
    }

    internal class DisconnectStoragePoolAsyncOperation : ActivateDeactivateSingleAsyncOperation
    {
        public DisconnectStoragePoolAsyncOperation(List<VDS> vdss, storage_domains domain,
                                                   storage_pool storagePool)
            : base(vdss, domain, storagePool)
        {
        }

        /// <summary>
        /// The only step is a single DisconnectStoragePool command, and it runs only for hosts
        /// whose spm_status is None.
        /// </summary>
        public override void Execute(int iterationId)
        {
            try
            {
                // SPM hosts are skipped and stay connected to the pool.
                if (Vdss[iterationId].spm_status == VdsSpmStatus.None)
                {
                    QLogger.Instance.InfoFormat("Disconnect storage pool treatment vds: {0},pool {1}", Vdss[iterationId].vds_name, StoragePool.name);
                    // The host's vds_spm_id goes with the pool ID in the disconnect parameters,
                    // cast to int.
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VdcCommon.VDSCommands.VDSCommandType.DisconnectStoragePool,
                        new DisconnectStoragePoolVDSCommandParameters(Vdss[iterationId].vds_id, StoragePool.id,
                                                                      (int) Vdss[iterationId].vds_spm_id));
                }
            }
            catch (Exception exc)
            {
                QLogger.Instance.ErrorFormat("Failed to DisconnectStoragePool storagePool. Host {0} from storage pool {1}. Exception: {2}", Vdss[iterationId].vds_name,
                                             StoragePool.name,
                                             exc);
            }
        }
    }

    internal class RefreshStoragePoolAndDisconnectAsyncOperation : ActivateDeactivateSingleAsyncOperation
    {
        public RefreshStoragePoolAndDisconnectAsyncOperation(List<VDS> vdss, storage_domains domain,
                                                             storage_pool storagePool)
            : base(vdss, domain, storagePool)
        {
        }

        /// <summary>
        /// Refresh comes before disconnect. If the refresh throws, the storage disconnect is
        /// skipped for that host.
        /// </summary>
        public override void Execute(int iterationId)
        {
            try
            {
                // The master domain is read again for each host, so a change in the database
                // between iterations reaches later hosts.
                Guid masterStorageDomain = DbFacade.Instance.GetMasterStorageDomainByPoolId(StoragePool.id);
                // Unlike the refresh-pool operation, this path refreshes regardless of the domain
                // type and never adds hosts to a non-operational list.
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VdcCommon.VDSCommands.VDSCommandType.RefreshStoragePool,
                    new RefreshStoragePoolVDSCommandParameters(Vdss[iterationId].vds_id, StoragePool.id,
                                                               masterStorageDomain, (int) StoragePool.master_domain_version));
                // if dc storage domain is deactivated, msd should be removed from lvm filter                 
                StorageHelperDirector.Instance[StorageDomain.storage_type].DisconnectStorageFromDomainByVdsId(StorageDomain,
                                                                                                 Vdss[iterationId].
                                                                                                     vds_id);
            }
            catch (Exception exc)
            {
                // Failures from the lookup, the refresh or the storage disconnect are all logged
                // here, and the exception does not leave Execute.
                QLogger.Instance.ErrorFormat("Failed to connect/refresh storagePool. Host {0} to storage pool {1}. Exception: {2}", Vdss[iterationId].vds_name,
                                             StoragePool.name,
                                             exc);
            }
        }
    }

    #endregion
}
