/*
 * Suspends a running VM to disk in two phases. Perform creates two raw volumes on one storage
 * domain, one sized for guest memory and one small state volume, and registers an asynchronous
 * task for each. It then records their ids in the VM's hibernation handle and moves the VM to
 * SavingState. When the tasks finish, EndSuccessfully hands that handle to the host's Hibernate
 * command, while EndWithFailure reverts the tasks and returns the VM to Up. StorageDomainId is
 * resolved lazily and cached, and CanDoAction refuses the command when no domain can be found.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;
using VdcUtils;
using VdsBroker;
using Config=VdcUtils.Config;

#endregion

namespace VdcBLL
{
    internal class HibernateVmCommand : VmOperationCommandBase
    {
        /// <summary>
        /// Guid.Empty means not yet resolved; while it stays empty, the getter repeats the lookup
        /// on every read.
        /// </summary>
        private System.Guid _storageDomainId = System.Guid.Empty;

        internal HibernateVmCommand(HibernateVmParameters parameters)
            : base(parameters)
        {
            // Disks are loaded here because StorageDomainId reads Vm.DiskMap.
            VmHandler.updateDisksFromDb(Vm);
            StoragePoolId = Vm.storage_pool_id;
            // ConcreteCreateTask copies this EntityId onto the parameters of every task it
            // registers.
            parameters.EntityId = Vm.vm_guid;
        }

        protected HibernateVmParameters HibernateVmParameters
        {
            get { return (HibernateVmParameters)Parameters; }
        }

        /// <summary>
        /// Prefers the storage domain of the first disk in DiskMap. A VM without disks falls back
        /// to the first storage domain of its pool, and a pool with no domains leaves Guid.Empty.
        /// </summary>
        public override Nullable<Guid> StorageDomainId
        {
            get
            {
                if (_storageDomainId == System.Guid.Empty && Vm != null)
                {
                    if (Vm.DiskMap.Count > 0)
                    {
                        _storageDomainId = Vm.DiskMap.Values.First().storage_id.Value;
                    }
                    else
                    {
                        List<storage_domain_static> storages =
                            DbFacade.Instance.GetStorageDomainsByStoragePool(Vm.storage_pool_id);
                        if (storages.Count > 0)
                        {
                            _storageDomainId = storages[0].id;
                        }
                    }
                }
                return _storageDomainId;
            }
        }

        protected override void Perform()
        {
            if (VM.isStatusUp(Vm.status))
            {
                // Fresh ids for each volume and image are kept so the handle built below can name
                // them.
                Guid memoryVolumeId = Guid.NewGuid();
                Guid memoryVolumeImageId = Guid.NewGuid();

                // Memory volume size is (memory MB + 200 + 64 per monitor) MiB, computed in 64-bit
                // through the L suffixes. For example, 1024 MB and 2 monitors give 1352 MiB =
                // 1,417,674,752 bytes. NFS pools get a sparse volume, others a preallocated one.
                VDSReturnValue retVal =
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.CreateImage,
                        new CreateImageVDSCommandParameters(Vm.storage_pool_id, (Guid)StorageDomainId, memoryVolumeId,
                                                            (Vm.vm_mem_size_mb + 200 + 
                                                            64 * Vm.num_of_monitors) * 1024L * 1024L,
                                                            StoragePool.storage_pool_type == StorageType.NFS
                                                                ? VolumeType.Sparse
                                                                : VolumeType.Preallocated, VolumeFormat.RAW,
                                                            DiskType.Memory, memoryVolumeImageId, string.Empty,
                                                            StoragePool.compatibility_version.ToString()));
                // On this failure no task exists yet and Succeeded stays unset.
                if (!retVal.Succeeded)
                {
                    return;
                }

                Guid memoryVolumeTaskId = CreateTask(retVal.CreationInfo, VdcActionType.HibernateVm);
                // The id goes into ReturnValue.TaskIdList right away, so if the state volume
                // creation below fails, this first task is already recorded.
                ReturnValue.TaskIdList.Add(memoryVolumeTaskId);

                Guid stateVolumeId = Guid.NewGuid();
                Guid stateVolumeImageId = Guid.NewGuid();

                // The state volume is a fixed 10240 bytes and always sparse, whatever the pool
                // type.
                retVal =
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.CreateImage,
                        new CreateImageVDSCommandParameters(Vm.storage_pool_id, (Guid)StorageDomainId, stateVolumeId,
                                                            10240L, VolumeType.Sparse,
                                                            VolumeFormat.RAW, DiskType.Memory, stateVolumeImageId, string.Empty,
                                                            StoragePool.compatibility_version.ToString()));
                if (!retVal.Succeeded)
                {
                    return;
                }

                Guid stateVolumeTaskId = CreateTask(retVal.CreationInfo, VdcActionType.HibernateVm);
                ReturnValue.TaskIdList.Add(stateVolumeTaskId);

                // The handle is six comma-separated ids in a fixed order: storage domain, pool,
                // memory volume, memory image, state volume, state image. EndSuccessfully passes
                // it unchanged to the host's Hibernate command.
                Vm.hibernation_vol_handle =
                    StorageDomainId + "," + Vm.storage_pool_id + "," + memoryVolumeId +
                    "," + memoryVolumeImageId + "," +
                    stateVolumeId + "," + stateVolumeImageId;

                // The new SavingState status is sent to the host through the VM's dynamic data.
                Vm.status = VMStatus.SavingState;
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.UpdateVmDynamicData, new UpdateVmDynamicDataVDSCommandParameters(VdsId, Vm.DynamicData));

                ((VdcActionParametersBase)HibernateVmParameters).TaskIds = new List<Guid>();
                ((VdcActionParametersBase)HibernateVmParameters).TaskIds.Add(memoryVolumeTaskId);
                ((VdcActionParametersBase)HibernateVmParameters).TaskIds.Add(stateVolumeTaskId);

                // Succeeded is set only after both volumes, their tasks and the status update have
                // been issued; both task ids were also stored on the parameters just above.
                Succeeded = true;
            }
        }

        /// <summary>
        /// Builds a task record with initial status init and result success, keyed by the host's
        /// task id and holding the command parameters. It tags the record with the command's
        /// EntityId and registers it with the manager as a createVolume task.
        /// </summary>
        protected override Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            var taskParams =
                new AsyncTaskParameters(asyncTaskCreationInfo,
                                        new async_tasks(parentCommand, AsyncTaskResultEnum.success,
                                                        AsyncTaskStatusEnum.init,
                                                        asyncTaskCreationInfo.TaskID, Parameters));
            taskParams.EntityId = Parameters.EntityId;

            var result =
                AsyncTaskManager.Instance.CreateTask(
                    AsyncTaskType.createVolume, taskParams, false);
            return result;
        }

        protected HibernateVmParameters HibernateVmParams
        {
            get { return Parameters as HibernateVmParameters; }
        }


        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // The audit entry depends on the phase and on whether the suspend was automatic.
                // EXECUTE reports that the suspend started, END_SUCCESS reports its completion,
                // and any other state is logged as an error.
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        if (!HibernateVmParams.AutomaticSuspend)
                        {
                            return Succeeded
                                       ? AuditLogType.USER_INITIATED_SUSPEND_VM
                                       : AuditLogType.USER_INITIATED_SUSPEND_VM_FAILED;
                        }
                        return Succeeded
                                   ? AuditLogType.USER_INITIATED_AUTOMATIC_SUSPEND_VM
                                   : AuditLogType.USER_INITIATED_AUTOMATIC_SUSPEND_VM_FAILED;
                    case CommandActionState.END_SUCCESS:
                        if (!HibernateVmParams.AutomaticSuspend)
                        {
                            return Succeeded
                                       ? AuditLogType.USER_INITIATED_SUSPEND_VM_COMPLETED
                                       : AuditLogType.USER_INITIATED_SUSPEND_VM_OCCURED_ERROR;
                        }
                        return Succeeded
                                   ? AuditLogType.USER_INITIATED_AUTOMATIC_SUSPEND_DESKTOP_COMPLETED
                                   : AuditLogType.USER_INITIATED_AUTOMATIC_SUSPEND_DESKTOP_OCCURED_ERROR;
                    default:
                        if (!HibernateVmParams.AutomaticSuspend)
                        {
                            return AuditLogType.USER_INITIATED_SUSPEND_VM_OCCURED_ERROR;
                        }
                        return AuditLogType.USER_INITIATED_AUTOMATIC_SUSPEND_DESKTOP_OCCURED_ERROR;
                }
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: the VM exists, a storage domain
        /// resolves, status is neither Unknown nor ImageLocked, status is exactly Up, no async
        /// tasks are pending for VmId, and the VM is neither stateless nor in a pool. Any failure
        /// appends the VM type and the generic suspend message after the specific one.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool isValid = true;
            if (Vm == null)
            {
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_INVOKE_COMMAND_SPECIFIED_VM_NOT_EXIST.ToString());
            }
            else if (StorageDomainId == System.Guid.Empty)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SUSPEND_VM_CANNOT_DETERMINE_SAN.ToString());
                isValid = false;
            }

            else if (Vm.status == VMStatus.Unknown || Vm.status == VMStatus.ImageLocked)
            {
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DESKTOP_IS_NOT_IN_WRONG_STATUS.ToString());
            }

            else if (Vm.status != VMStatus.Up)
            {
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SUSPEND_VM_MUST_BE_UP.ToString());
            }
            else
            {
                // check if vm has asynctasks
                if (AsyncTaskManager.Instance.EntityHasTasks(VmId))
                {
                    isValid = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ENTITY_HAS_TASKS.ToString());
                }
                if (isValid)
                {
                    if (Vm.is_stateless)
                    {
                        isValid = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SUSPEND_STATELESS_VM.ToString());
                    }
                    else if (DbFacade.Instance.GetVmPoolsMapByVmGuid(VmId) != null)// vm is in a pool
                    {
                        isValid = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SUSPEND_VM_THAT_IS_PART_OF_POOL.ToString());
                    }
                }
            }
            if (!isValid)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_SUSPEND_VM.ToString());
            }
            return isValid;
        }

        /// <summary>
        /// Runs after the volume tasks complete. The VM must still be in SavingState or Up and must
        /// have a run_on_vds host; otherwise a warning is logged, EndActionTryAgain is turned off
        /// and Succeeded is left unset.
        /// </summary>
        protected override void EndSuccessfully()
        {
            if (Vm != null)
            {
                if (Vm.status != VMStatus.SavingState && Vm.status != VMStatus.Up)
                {
                    QLogger.Instance.WarnFormat(
                        "HibernateVmCommand::EndSuccessfully: Vm '{0}' is not in 'SavingState'/'Up' status, but in '{1}' status - not performing Hibernate.",
                        Vm.vm_name, Vm.status);
                    ReturnValue.EndActionTryAgain = false;
                    return;
                }

                if (Vm.run_on_vds == null)
                {
                    QLogger.Instance.WarnFormat(
                        "HibernateVmCommand::EndSuccessfully: Vm '{0}' doesn't have 'run_on_vds' value - cannot Hibernate.",
                        Vm.vm_name);
                    ReturnValue.EndActionTryAgain = false;
                    return;
                }

                // The host receives the handle written in Perform, which names both created
                // volumes.
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.Hibernate,
                    new HibernateVDSCommandParameters(Vm.run_on_vds.Value, VmId, Vm.hibernation_vol_handle));

                Succeeded = true;
            }
            else
            {
                // With no VM there is nothing to hibernate, so logging is suppressed and the end
                // phase still reports success.
                CommandShouldBeLogged = false;
                QLogger.Instance.Warn(
                    "HibernateVmCommand::EndSuccessfully: Vm is null - not performing full EndAction.");
                Succeeded = true;
            }
        }

        /// <summary>
        /// Undoes the created volumes through RevertTasks, then clears the hibernation handle and
        /// sets the VM back to Up on the host it runs on. Without a run_on_vds host the handle is
        /// kept and EndActionTryAgain is turned off. With no VM, logging is suppressed and the
        /// phase reports success.
        /// </summary>
        protected override void EndWithFailure()
        {
            if (Vm != null)
            {
                RevertTasks();

                if (Vm.run_on_vds != null)
                {
                    Vm.hibernation_vol_handle = null;
                    Vm.status = VMStatus.Up;

                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.UpdateVmDynamicData,
                        new UpdateVmDynamicDataVDSCommandParameters(Vm.run_on_vds.Value, Vm.DynamicData));

                    Succeeded = true;
                }
                else
                {
                    QLogger.Instance.WarnFormat(
                        "HibernateVmCommand::EndWithFailure: Vm '{0}' doesn't have 'run_on_vds' value - not clearing 'hibernation_vol_handle' info.",
                        Vm.vm_name);
                    ReturnValue.EndActionTryAgain = false;
                }
            }
            else
            {
                CommandShouldBeLogged = false;
                QLogger.Instance.Warn(
                    "HibernateVmCommand::EndWithFailure: Vm is null - not performing full EndAction.");
                Succeeded = true;
            }
        }
    }
}
