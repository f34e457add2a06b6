// Written for the build (no copy of this command was shipped): the action a host's move to maintenance
// runs once the host is disconnected from its pool (MaintananceVdsCommand.ProcessStorageOnVdsInactive),
// "whether the pool is still operational". A pool whose storage is in use and that has no host Up left but
// the one the parameters name (leaving, its new status not yet committed) has no host to be its SPM: it
// goes NotOperational (SYSTEM_CHANGE_STORAGE_POOL_STATUS_NO_HOST_FOR_SPM).
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    [InternalCommand]
    internal class ProcessIfPoolNotOperationalCommand : StorageHandlingCommandBase
    {
        internal ProcessIfPoolNotOperationalCommand(StoragePoolParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            if (StoragePool.status != StoragePoolStatus.Uninitialized && StoragePool.status != StoragePoolStatus.Maintanance &&
                StoragePool.status != StoragePoolStatus.NotOperational &&
                AllRunningVdssInPool.TrueForAll(vds => vds.vds_id == StoragePoolParametersBaseData.VdsId))
            {
                // on a pool thread: the caller's transaction holds the pool's row (an SPM leaving resets it) until it ends
                System.Guid poolId = StoragePool.id;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    Backend.Instance.RunAction(VdcActionType.SetStoragePoolStatus,
                                               new SetStoragePoolStatusParameters(poolId, StoragePoolStatus.NotOperational,
                                                                                  AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_NO_HOST_FOR_SPM));
                });
            }
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            return CheckStoragePool();
        }
    }
}
