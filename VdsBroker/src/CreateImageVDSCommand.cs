/*
 * Creates a new volume in an image group through IrsProxy.createVolume and reports it as an
 * asynchronous createVolume task. The size is sent in one of two ways, chosen by a configuration
 * flag for the compatibility version: as a string in bytes, or as an int count of 512-byte blocks.
 * Both source image and source volume are sent as the empty Guid string. After the reply is
 * checked, the new volume id is kept in mCreatedImageId for IrsCreateCommand's Rollback and
 * returned as the command's Guid result, while the reply uuid becomes the task id.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.Errors;
using VdcUtils;
using VdcCommon.Interfaces;

namespace VdsBroker
{
    internal class CreateImageVDSCommand : IrsCreateCommand
    {
        internal CreateImageVDSCommand(CreateImageVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The property is null when the parameters are not CreateImageVDSCommandParameters,
        /// because it casts with "as".
        /// </summary>
        CreateImageVDSCommandParameters CreateParameters
        {
            get { return Parameters as CreateImageVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            ReturnValue = Guid.Empty;
            QLogger.Instance.Debug("-- CreateImageVDSCommand::ExecuteIrsBrokerCommand: calling 'createVolume' with two new parameters: description and UUID");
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
                ", CreateParameters.StorageDomainId.ToString()
                , CreateParameters.StoragePoolId.ToString()
                , CreateParameters.ImageGroupId.ToString()
                , CreateParameters.ImageSizeInBytes
                , (int)CreateParameters.VolumeFormat
                , (int)CreateParameters.ImageType
                , (int)CreateParameters.DiskType
                , CreateParameters.NewImageID.ToString()
                , CreateParameters.NewImageDescription
                , Guid.Empty.ToString()
                , Guid.Empty.ToString());

            // With UseBytesInDiskSize on, the exact byte count is sent as text; for example,
            // 1073741824 is sent as "1073741824".
            if (Config.GetValue<bool>(ConfigValues.UseBytesInDiskSize, CreateParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.createVolume(CreateParameters.StorageDomainId.ToString()
                    , CreateParameters.StoragePoolId.ToString()
                    , CreateParameters.ImageGroupId.ToString()
                    , CreateParameters.ImageSizeInBytes.ToString()
                    , (int)CreateParameters.VolumeFormat
                    , (int)CreateParameters.ImageType
                    , (int)CreateParameters.DiskType
                    , CreateParameters.NewImageID.ToString()
                    , CreateParameters.NewImageDescription
                    , Guid.Empty.ToString()
                    , Guid.Empty.ToString());
            }
            else
            {
                // number of blocks in terms of 512 bytes
                int intSize = (int)(CreateParameters.ImageSizeInBytes / 512);
                // Integer division drops any remainder. For example, 1073741824 bytes gives
                // 2097152 blocks, while 1000 bytes gives 1 block, so the last 488 bytes are not
                // asked for.
                uuidReturn = IrsProxy.createVolume(CreateParameters.StorageDomainId.ToString()
                    , CreateParameters.StoragePoolId.ToString()
                    , CreateParameters.ImageGroupId.ToString()
                    , intSize
                    , (int)CreateParameters.VolumeFormat
                    , (int)CreateParameters.ImageType
                    , (int)CreateParameters.DiskType
                    , CreateParameters.NewImageID.ToString()
                    , CreateParameters.NewImageDescription
                    , Guid.Empty.ToString()
                    , Guid.Empty.ToString());
            }


            // The status is processed before the reply uuid is read as the task id.
            ProceedProxyReturnValue();
            Guid taskId = new Guid(uuidReturn.mUuid);
            mCreatedImageId = CreateParameters.NewImageID.ToString();
            // ReturnValue starts as Guid.Empty and is replaced by the new volume id only once the
            // call and status check have been passed.
            ReturnValue = new Guid(mCreatedImageId);
            VDSReturnValue.CreationInfo = new VdcCommon.AsyncTasks.AsyncTaskCreationInfo(taskId, VdcCommon.AsyncTasks.AsyncTaskType.createVolume, CreateParameters.StoragePoolId);
        }
    }
}
