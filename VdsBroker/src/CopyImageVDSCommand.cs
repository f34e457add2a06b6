/*
 * Asks the storage server, through IrsProxy.copyImage, to copy a source volume into a destination
 * image and volume, and reports the copy as an asynchronous copyImage task. A configuration flag,
 * read for the parameters' compatibility version, chooses between two calls. The long call also
 * sends the destination domain, the volume type, format and preallocation, and the post-zero and
 * force flags. The short call sends only ids and the description. The reply's uuid becomes the
 * task id, and mCreatedImageId is set to the destination volume id so that IrsCreateCommand's
 * Rollback can delete that volume.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.Errors;
using VdcUtils;

namespace VdsBroker
{
    internal class CopyImageVDSCommand : IrsCreateCommand
    {
        internal CopyImageVDSCommand(CopyImageVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The Parameters object is cast with "as", so this property is null when another parameter
        /// type was passed in, and every later member access would then throw.
        /// </summary>
        CopyImageVDSCommandParameters CopyParameters
        {
            get { return Parameters as CopyImageVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            ReturnValue = Guid.Empty;
            QLogger.Instance.Debug("-- CopyImageVDSCommand::ExecuteIrsBrokerCommand: calling 'copyImage' with two new parameters: description and UUID");
            QLogger.Instance.DebugFormat(@"-- copyImage parameters:
                sdUUID={0}
                spUUID={1}
                vmGUID={2}
                srcImageGUID={3}
                srcVolUUID={4}
                dstImageGUID={5}
                dstVolUUID={6}
                descr={7}
                ", CopyParameters.StorageDomainId.ToString()
                , CopyParameters.StoragePoolId.ToString()
                , CopyParameters.VmId.ToString()
                , CopyParameters.ImageGroupId.ToString()
                , CopyParameters.ImageId.ToString()
                , CopyParameters.dstImageGroupId.ToString()
                , CopyParameters.DstImageId.ToString()
                , CopyParameters.ImageDescription);

            // When UseFullMoveCopyImage is true for this version, the long signature is used.
            // Enums go as their integer codes and booleans as lowercase strings, so PostZero true
            // is sent as "true".
            if (Config.GetValue<bool>(ConfigValues.UseFullMoveCopyImage, CopyParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.copyImage(CopyParameters.StorageDomainId.ToString()
                , CopyParameters.StoragePoolId.ToString()
                , CopyParameters.VmId.ToString()
                , CopyParameters.ImageGroupId.ToString()
                , CopyParameters.ImageId.ToString()
                , CopyParameters.dstImageGroupId.ToString()
                , CopyParameters.DstImageId.ToString()
                , CopyParameters.ImageDescription
                , CopyParameters.DstStorageDomainId.ToString()
                , (int)CopyParameters.CopyVolumeType
                , (int)CopyParameters.VolumeFormat
                , (int)CopyParameters.Preallocate
                , CopyParameters.PostZero.ToString().ToLower()
                , CopyParameters.Force.ToString().ToLower());
            }
            else
            {
                // This is the eight-argument form: only the ids and the description are sent.
                uuidReturn = IrsProxy.copyImage(CopyParameters.StorageDomainId.ToString()
                          , CopyParameters.StoragePoolId.ToString()
                          , CopyParameters.VmId.ToString()
                          , CopyParameters.ImageGroupId.ToString()
                          , CopyParameters.ImageId.ToString()
                          , CopyParameters.dstImageGroupId.ToString()
                          , CopyParameters.DstImageId.ToString()
                          , CopyParameters.ImageDescription);
            }
            // The reply status is processed before uuidReturn.mUuid is turned into the task id.
            ProceedProxyReturnValue();
            Guid taskId = new Guid(uuidReturn.mUuid);
            // This is set only after the call has returned, so Rollback deletes the destination
            // volume that this copy made.
            mCreatedImageId = CopyParameters.DstImageId.ToString();
            // CreationInfo hands the caller the task id, the copyImage type and the pool id so
            // that it can track the copy.
            VDSReturnValue.CreationInfo = new VdcCommon.AsyncTasks.AsyncTaskCreationInfo(taskId, VdcCommon.AsyncTasks.AsyncTaskType.copyImage, CopyParameters.StoragePoolId);
        }
    }
}
