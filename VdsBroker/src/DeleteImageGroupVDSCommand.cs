/*
 * Starts an asynchronous image-group deletion through the IRS proxy and returns creation info for
 * the task that the call opens. The execute step picks one of two deleteImage forms and handles
 * the reply. It then turns the returned UUID into an AsyncTaskCreationInfo of type deleteImage,
 * tied to the storage pool.
 */
using System;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using ErrorCode=VdcCommon.Errors.VdcBllErrors;

namespace VdsBroker
{
    class DeleteImageGroupVDSCommand : IrsCreateCommand
    {
        internal DeleteImageGroupVDSCommand(DeleteImageGroupVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private DeleteImageGroupVDSCommandParameters DeleteParameters
        {
            get
            {
                return Parameters as DeleteImageGroupVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The SendForceDeleteOnDeleteImage setting, read for the request's compatibility
            // version, decides whether the force flag is sent at all; ToString().ToLower() sends
            // true as "true".
            if (Config.GetValue<bool>(ConfigValues.SendForceDeleteOnDeleteImage, DeleteParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.deleteImage(DeleteParameters.StorageDomainId.ToString(),
                              DeleteParameters.StoragePoolId.ToString(),
                              DeleteParameters.ImageGroupId.ToString(),
                              DeleteParameters.PostZeros.ToString(),
                              DeleteParameters.ForceDelete.ToString().ToLower());
            }
            else
            {
                uuidReturn = IrsProxy.deleteImage(DeleteParameters.StorageDomainId.ToString(),
                              DeleteParameters.StoragePoolId.ToString(),
                              DeleteParameters.ImageGroupId.ToString(),
                              DeleteParameters.PostZeros.ToString());
            }

            // Runs before the UUID is read, so the reply's status is handled first.
            ProceedProxyReturnValue();

            // new Guid throws if mUuid is null or is not GUID text.
            Guid newGuid = new Guid(uuidReturn.mUuid);

            VDSReturnValue.CreationInfo = new AsyncTaskCreationInfo(newGuid, VdcCommon.AsyncTasks.AsyncTaskType.deleteImage, DeleteParameters.StoragePoolId);
        }
    }
}
