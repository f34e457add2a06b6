/*
 * Merges two snapshot images of a VM's image group through the IRS proxy as an asynchronous task.
 * It stores an AsyncTaskCreationInfo for the returned task id on VDSReturnValue instead of setting
 * ReturnValue.
 */
using System;
using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcCommon.AsyncTasks;
using VdcUtils;

namespace VdsBroker
{
    internal class MergeSnapshotsVDSCommand : IrsCreateCommand
    {

        #region c'tor
        internal MergeSnapshotsVDSCommand(MergeSnapshotsVDSCommandParameters parameters) : base(parameters) { }
        #endregion

        private MergeSnapshotsVDSCommandParameters MergeParameters
        {
            get
            {
                return Parameters as MergeSnapshotsVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The SendPostZeroOnMergeSnapshots setting is read for the parameters' compatibility
            // version. Only when it is true is PostZero sent as a seventh argument, lowercased to
            // "true" or "false".
            if (Config.GetValue<bool>(ConfigValues.SendPostZeroOnMergeSnapshots, MergeParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.mergeSnapshots(MergeParameters.StorageDomainId.ToString(), MergeParameters.StoragePoolId.ToString(), MergeParameters.VmId.ToString(), MergeParameters.ImageGroupId.ToString(), MergeParameters.ImageId.ToString(), MergeParameters.ImageId2.ToString(), MergeParameters.PostZero.ToString().ToLower());
            }
            else
            {
                uuidReturn = IrsProxy.mergeSnapshots(MergeParameters.StorageDomainId.ToString(), MergeParameters.StoragePoolId.ToString(), MergeParameters.VmId.ToString(), MergeParameters.ImageGroupId.ToString(), MergeParameters.ImageId.ToString(), MergeParameters.ImageId2.ToString());
            }

            ProceedProxyReturnValue();
            // The task id from the reply is recorded as a mergeSnapshots task for this storage
            // pool.
            Guid taskUUID = new Guid(uuidReturn.mUuid);
            VDSReturnValue.CreationInfo = new AsyncTaskCreationInfo(taskUUID, AsyncTaskType.mergeSnapshots, MergeParameters.StoragePoolId);
        }
    }
}
