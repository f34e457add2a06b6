/*
 * Takes an active storage domain out of its pool. CanDoAction checks the domain's status. For user
 * requests it also checks that a master can hand its role to a Data domain and that no running VMs
 * use the domain; for any non-ISO domain, tasks in the pool block the request. ExecuteCommand
 * hands the master role to another domain, or flags this one as the last master. It then locks the
 * domain, and for a last master it puts the pool into maintenance and disconnects the hosts. After
 * the hosts deactivate the domain, it runs follow-up work per host, tears down the pool when
 * needed and marks the domain InActive.
 */
using System;
using VdcDAL.DbBroker;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using System.Linq;

namespace VdcBLL
{
    internal class DeactivateStorageDomainCommand : StorageDomainCommandBase
    {
        #region members
        /// <summary>
        /// Stays Guid.Empty until a new master is chosen. It is then passed to the host deactivate
        /// call and to the follow-up operations.
        /// </summary>
        protected Guid _newMasterStorageDomainId;
        private storage_domains _newMaster;
        /// <summary>
        /// Set when a master domain has no successor. This makes ExecuteCommand put the pool into
        /// maintenance and destroy it.
        /// </summary>
        protected bool _isLastMaster = false;
        #endregion
        #region prop
        protected storage_domains NewMaster 
        {
            // Resolved lazily. With no cached domain and no chosen id, GetNewMaster picks one;
            // with an id set, the domain is loaded from the database by that id. A null result is
            // not cached, so the next read tries again.
            get
            {
                if (_newMaster == null && _newMasterStorageDomainId == Guid.Empty)
                {
                    _newMaster = GetNewMaster();
                }
                else if (_newMaster == null)
                {
                    _newMaster = DbFacade.Instance.GetStorageDomainsByIdWithoutStoragePool(_newMasterStorageDomainId);
                }
                return _newMaster;
            }
            set
            {
                _newMaster = value;
            }
        }
        #endregion

        internal DeactivateStorageDomainCommand(StorageDomainPoolParametersBase parameters):base(parameters)
        {
        }
        protected override bool CanDoAction()
        {
            base.CanDoAction();
            //Check that the storage domain is not the last active domain.
            bool returnValue = CheckStorageDomain() && CheckStorageDomainStatus(StorageDomainStatus.Active);
            //validate active domains
            if (!StorageDomainParametersBaseData.IsInternal)
            {
                if (returnValue && StorageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    // These are the other Active domains in the same pool. If there are none, the
                    // master may be deactivated and becomes the last master. If there are some, at
                    // least one of them must be of type Data to take over the master role.
                    System.Collections.Generic.IEnumerable<storage_domains> otherActiveDomains = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StorageDomainParametersBaseData.StoragePoolId).Where(a => a.status.Value == StorageDomainStatus.Active && a.id != StorageDomain.id);
                    if (otherActiveDomains.Count() != 0)
                    {
                        if (otherActiveDomains.Where(a => a.storage_domain_type == StorageDomainType.Data).Count() == 0)
                        {
                            returnValue = false;
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANNOT_DEACTIVATE_MASTER_STORAGE_DOMAIN_WITHOUT_A_DATA_DOMAIN.ToString());
                        }
                    }
                }
            }

            //validate no active vms whose its disks on the storage
            
            if (returnValue  && !StorageDomainParametersBaseData.IsInternal)
            {
                // Only user requests check for running VMs; internal requests skip both this check
                // and the master check.
                System.Collections.Generic.List<VM> vms = VdcDAL.DbBroker.DbFacade.Instance.GetRunningVmsByStorageDomainId(StorageDomain.id);
                if (vms.Count > 0)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_DEACTIVATE_STORAGE_DOMAIN_WITH_RUNNING_VMS.ToString());
                }
            }

            if (returnValue && StorageDomain.storage_domain_type != StorageDomainType.ISO)
            { 
                //validate no running task on the domain
                System.Collections.Generic.Dictionary<System.Guid, VdcCommon.AsyncTasks.AsyncTaskStatus> asyncTasks = (System.Collections.Generic.Dictionary<System.Guid, VdcCommon.AsyncTasks.AsyncTaskStatus>)Backend.Instance.ResourceManager.RunVdsCommand(
                                VDSCommandType.SPMGetAllTasksStatuses, new VdcCommon.VDSCommands.IrsBaseVDSCommandParameters(StorageDomainParametersBaseData.StoragePoolId)).ReturnValue;
                // The SPM reports the task statuses of the whole pool, so any task in the pool,
                // not only a task on this domain, blocks deactivation of a non-ISO domain.
                if (asyncTasks.Count > 0)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_STORAGE_DOMAIN_HAS_TASKS.ToString());
                }
            }
            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            VdcDAL.VDS vds = null;
            // The SPM host is read before the master handover so that it can later destroy and
            // disconnect the pool when this domain was the last master.
            if (StoragePool.spm_vds_id != null)
            {
                vds = DbFacade.Instance.GetVdsByVdsId((int)StoragePool.spm_vds_id);
            }

            //deactivte master domain
            ProceedStorageDomainTreatmentByDomainType(false);

            //set the status of the storage to locked
            SetStorageDomainStatus(StorageDomainStatus.Locked);

            // For the last master, the pool is marked as in maintenance, saved and announced. The
            // hosts are then disconnected from it through asynchronous operations counted by the
            // running hosts, and the domain's size figures are cleared.
            if (_isLastMaster)
            {
                StoragePool.status = StoragePoolStatus.Maintanance;
                DbFacade.Instance.UpdateStoragePool(StoragePool);
                StoragePoolStatusHandler.PoolStatusChanged(StoragePool.id, StoragePool.status);

                VdcUtils.SyncronizeNumberOfAsyncOperations async = new VdcUtils.SyncronizeNumberOfAsyncOperations(AllRunningVdssInPool.Count, InitAsyncOperationParameters(), new DisconnectStoragePoolAsyncOperationFactory());
                async.Execute();
                //clear storage available size
                StorageDomain.StorageDynamicData.available_disk_size = null;
                StorageDomain.StorageDynamicData.used_disk_size = null;
            }

            // The new master id (Guid.Empty if there is none) and the master version, already
            // raised by one during the handover, go to the hosts with the deactivate call.
            if (Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.DeactivateStorageDomain,
                new DeactivateStorageDomainVDSCommandParameters(StoragePool.id, StorageDomain.id, _newMasterStorageDomainId, StoragePool.master_domain_version)).Succeeded)
            {
                var parameters = InitAsyncOperationParameters();
                // Each follow-up operation gets the common parameters plus the last-master flag
                // and the new master id, appended in that order.
                parameters.Add(_isLastMaster);
                parameters.Add(_newMasterStorageDomainId);
                VdcUtils.SyncronizeNumberOfAsyncOperations async = new VdcUtils.SyncronizeNumberOfAsyncOperations(AllRunningVdssInPool.Count, parameters,
                    new AfterDeactivateSingleAsyncOperationFactory());
                async.Execute();
                //disconnect
                if (_isLastMaster && vds != null)
                {
                    // With no successor and a known SPM, the pool is destroyed, and the SPM is
                    // disconnected from the pool and from the domain's storage.
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.DestroyStoragePool,
                        new IrsBaseVDSCommandParameters(StoragePool.id));

                    Backend.Instance.ResourceManager.RunVdsCommand(
                         VDSCommandType.DisconnectStoragePool,
                         new DisconnectStoragePoolVDSCommandParameters(vds.vds_id, StoragePool.id, (int)vds.vds_spm_id));
                    StorageHelperDirector.Instance[StorageDomain.storage_type].DisconnectStorageFromDomainByVdsId(StorageDomain, vds.vds_id);
                }
                SetStorageDomainStatus(StorageDomainStatus.InActive);
                Succeeded = true;	
            }
        }

        /// <summary>
        /// deactivate storage domain, if it is in Master type, find new master
        /// Update the new master in DB, and save the storage pool in the background if required by the parameter
        /// </summary>
        protected void ProceedStorageDomainTreatmentByDomainType(bool saveMasterVersionSeparately)
        {
            // Non-master domains need no handover, and the pool is not saved for them.
            if (StorageDomain.storage_domain_type == StorageDomainType.Master)
            {
                if (NewMaster != null)
                {
                    // Example: master version 3 becomes 4 before the new master is written, and
                    // the old master is turned into a Data domain. Both static records are saved.
                    StoragePool.master_domain_version += 1;
                    //switch master
                    NewMaster.storage_domain_type = StorageDomainType.Master;
                    _newMasterStorageDomainId = NewMaster.id;
                    DbFacade.Instance.UpdateStorageDomain(NewMaster.StorageStaticData);
                    StorageDomain.storage_domain_type = StorageDomainType.Data;
                    DbFacade.Instance.UpdateStorageDomain(StorageDomain.StorageStaticData);
                }
                else
                {
                    _isLastMaster = true;
                }

                // In the background path, the pool is saved on a thread-pool thread with at most
                // two attempts. Each failure is logged with its attempt number, and after the
                // second failure the save is dropped. The caller does not wait for it.
                if (saveMasterVersionSeparately)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(
                        delegate(object a)
                        {
                            for (int i = 0; i < 2; ++i)
                            {
                                try
                                {
                                    DbFacade.Instance.UpdateStoragePool(StoragePool); //update storage pool in the DB
                                }
                                catch (Exception ex)
                                {
                                    VdcUtils.QLogger.Instance.ErrorFormat("ProceedStorageDomainTreatmentByDomainType - Could not save StoragePool {0} to DB, try number {1}", StoragePool.name, i + 1);
                                    VdcUtils.QLogger.Instance.Error(ex);
                                    continue;
                                }
                                break;
                            }
                            return;
                        }
                    );

                }
                else
                {
                    DbFacade.Instance.UpdateStoragePool(StoragePool); //update storage pool in the DB
                }
            }

        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                // Internal requests use the system audit types; user requests use the user ones.
                if (!StorageDomainParametersBaseData.IsInternal)
                { 
                    return Succeeded ? AuditLogType.USER_DEACTIVATED_STORAGE_DOMAIN : AuditLogType.USER_DEACTIVATE_STORAGE_DOMAIN_FAILED;
                }
                else 
                {
                    return Succeeded ? AuditLogType.SYSTEM_DEACTIVATED_STORAGE_DOMAIN : AuditLogType.SYSTEM_DEACTIVATE_STORAGE_DOMAIN_FAILED;
                }
            }
        }

    }
}
