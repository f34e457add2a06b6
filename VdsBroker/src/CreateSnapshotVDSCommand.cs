/*
 * Asks the storage server to create a new volume whose source is an existing volume, then reports
 * the new volume id and the server's asynchronous task. ExecuteIrsBrokerCommand logs the
 * parameters and picks one of two createVolume forms from a configuration flag for the parameters'
 * compatibility version. It then checks the returned status, and only after that stores the new id
 * in the inherited mCreatedImageId, which IrsCreateCommand's rollback uses to delete the volume.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.Errors;
using VdcUtils;
using VdcCommon.Interfaces;

namespace VdsBroker
{
    /// <summary>
    /// Creates a volume on top of an existing one: the source image group and image ids are sent
    /// where a plain create sends empty GUIDs.
    /// </summary>
    internal class CreateSnapshotVDSCommand : IrsCreateCommand
    {
        /// <summary>
        /// The parameters go to IrsCreateCommand, whose rollback reads the storage domain, pool and
        /// image group ids from them.
        /// </summary>
        internal CreateSnapshotVDSCommand(CreateSnapshotVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        CreateSnapshotVDSCommandParameters SnapshotParameters
        {
            // The as cast gives null when Parameters is of another type.
            get { return Parameters as CreateSnapshotVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // Guid.Empty stays the result if the call or the status check throws.
            ReturnValue = Guid.Empty;
            QLogger.Instance.Debug("-- CreateSnapshotVDSCommand::ExecuteIrsBrokerCommand: calling 'createVolume' with two new parameters: description and UUID");
            // The source image group and image ids logged here are the same values sent to the
            // server below.
            QLogger.Instance.DebugFormat(@"-- createVolume parameters:
                sdUUID={0}
                spUUID={1}
                imgGUID={2}
                size={3}
                volFormat={4}
                volType={5}
                diskType={6}
                volUUID={7}
                descr={8}
                srcImgGUID={9}
                srcVolUUID={10}
                ", SnapshotParameters.StorageDomainId.ToString()
                , SnapshotParameters.StoragePoolId.ToString()
                , SnapshotParameters.ImageGroupId.ToString()
                , SnapshotParameters.ImageSizeInBytes
                , (int)SnapshotParameters.VolumeFormat
                , (int)SnapshotParameters.ImageType
                , (int)SnapshotParameters.DiskType
                , SnapshotParameters.NewImageID.ToString()
                , SnapshotParameters.NewImageDescription
                , SnapshotParameters.SourceImageGroupId.ToString()
                , SnapshotParameters.ImageId.ToString());


            // Same size rule as a plain create: bytes as a string, or an int count of 512-byte
            // blocks.
            if (Config.GetValue<bool>(ConfigValues.UseBytesInDiskSize, SnapshotParameters.CompatibilityVersion))
            {
                // Bytes go as a decimal string, e.g. 1048576 is sent as "1048576".
                uuidReturn = IrsProxy.createVolume(SnapshotParameters.StorageDomainId.ToString()
                    , SnapshotParameters.StoragePoolId.ToString()
                    , SnapshotParameters.ImageGroupId.ToString()
                    , SnapshotParameters.ImageSizeInBytes.ToString()
                    , (int)SnapshotParameters.VolumeFormat
                    , (int)SnapshotParameters.ImageType
                    , (int)SnapshotParameters.DiskType
                    , SnapshotParameters.NewImageID.ToString()
                    , SnapshotParameters.NewImageDescription
                    , SnapshotParameters.SourceImageGroupId.ToString()
                    , SnapshotParameters.ImageId.ToString());
            }
            else
            {
                // Integer division rounds down: 1048576 bytes gives 2048 blocks, but 1000 bytes
                // gives 1 block, so 488 bytes are dropped.
                uuidReturn = IrsProxy.createVolume(SnapshotParameters.StorageDomainId.ToString()
                    , SnapshotParameters.StoragePoolId.ToString()
                    , SnapshotParameters.ImageGroupId.ToString()
                    , (int)(SnapshotParameters.ImageSizeInBytes / 512)
                    , (int)SnapshotParameters.VolumeFormat
                    , (int)SnapshotParameters.ImageType
                    , (int)SnapshotParameters.DiskType
                    , SnapshotParameters.NewImageID.ToString()
                    , SnapshotParameters.NewImageDescription
                    , SnapshotParameters.SourceImageGroupId.ToString()
                    , SnapshotParameters.ImageId.ToString());
            }
            // Any failure status throws here, so mCreatedImageId stays unset and a rollback has
            // nothing to delete.
            ProceedProxyReturnValue();
            // The reply's mUuid holds the server task id, not the volume id.
            Guid taskId = new Guid(uuidReturn.mUuid);
            // The id recorded for rollback is the one this command chose and sent, not one read
            // from the reply.
            mCreatedImageId = SnapshotParameters.NewImageID.ToString();
            // The caller gets the new volume id, while the task id goes only into the creation
            // info.
            ReturnValue = new Guid(mCreatedImageId);
            // The server task is tracked as a createVolume task for this pool.
            VDSReturnValue.CreationInfo = new VdcCommon.AsyncTasks.AsyncTaskCreationInfo(taskId, VdcCommon.AsyncTasks.AsyncTaskType.createVolume, SnapshotParameters.StoragePoolId);

        }
    }
}
