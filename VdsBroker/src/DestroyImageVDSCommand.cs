/*
 * Deletes a list of volumes in one image group through IrsProxy.deleteVolume and reports the
 * deletion as an asynchronous deleteVolume task. A configuration flag for the compatibility
 * version decides whether the force flag is sent in addition to post-zero. Every Guid in ImageList
 * is sent as its string form.
 */
using System;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.Errors;
using VdcUtils;
using VdcCommon.Interfaces;

namespace VdsBroker
{
    internal class DestroyImageVDSCommand : IrsCreateCommand
    {
        internal DestroyImageVDSCommand(DestroyImageVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        DestroyImageVDSCommandParameters DestroyParameters
        {
            get { return Parameters as DestroyImageVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // When SendForceDeleteOnDeleteImage is on, Force is added as a lowercase "true" or
            // "false" after PostZero; otherwise only PostZero is sent.
            if (Config.GetValue<bool>(ConfigValues.SendForceDeleteOnDeleteImage, DestroyParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.deleteVolume(DestroyParameters.StorageDomainId.ToString(), DestroyParameters.StoragePoolId.ToString(), DestroyParameters.ImageGroupId.ToString(), DestroyParameters.ImageList.Select(imageId => imageId.ToString()).ToArray(), DestroyParameters.PostZero.ToString().ToLower(), DestroyParameters.Force.ToString().ToLower());
            }
            else
            {
                uuidReturn = IrsProxy.deleteVolume(DestroyParameters.StorageDomainId.ToString(), DestroyParameters.StoragePoolId.ToString(), DestroyParameters.ImageGroupId.ToString(), DestroyParameters.ImageList.Select(imageId => imageId.ToString()).ToArray(), DestroyParameters.PostZero.ToString().ToLower());
            }

            // The status is checked before uuidReturn.mUuid becomes the task id. mCreatedImageId
            // is never set here, unlike the create and copy commands.
            ProceedProxyReturnValue();
            Guid taskId = new Guid(uuidReturn.mUuid);
            VDSReturnValue.CreationInfo = new VdcCommon.AsyncTasks.AsyncTaskCreationInfo(taskId, VdcCommon.AsyncTasks.AsyncTaskType.deleteVolume, DestroyParameters.StoragePoolId);
        }
    }
}
