/*
 * Starts an asynchronous move of an image group between two storage domains through the IRS proxy
 * and returns creation info for the resulting task. A configuration flag chooses between the full
 * and the short moveImage form. The returned UUID then becomes an AsyncTaskCreationInfo of type
 * moveImage, tied to the pool.
 */
using System;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class MoveImageGroupVDSCommand : IrsCreateCommand
    {
        internal MoveImageGroupVDSCommand(MoveImageGroupVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private MoveImageGroupVDSCommandParameters MoveParameters
        {
            get
            {
                return Parameters as MoveImageGroupVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // UseFullMoveCopyImage is read for the request's compatibility version; when it is
            // false, the PostZero and Force flags are not sent at all.
            if (Config.GetValue<bool>(ConfigValues.UseFullMoveCopyImage, MoveParameters.CompatibilityVersion))
            {
                uuidReturn = IrsProxy.moveImage(MoveParameters.StoragePoolId.ToString(), 
                                            MoveParameters.StorageDomainId.ToString(),
                                            MoveParameters.DstDomainId.ToString(),
                                            MoveParameters.ImageGroupId.ToString(),
                                            MoveParameters.VmId.ToString(),
                                            (int)MoveParameters.Op,
                                            MoveParameters.PostZero.ToString().ToLower(),
                                            MoveParameters.Force.ToString().ToLower());
            }
            else
            {
                uuidReturn = IrsProxy.moveImage(MoveParameters.StoragePoolId.ToString(),
                                            MoveParameters.StorageDomainId.ToString(),
                                            MoveParameters.DstDomainId.ToString(),
                                            MoveParameters.ImageGroupId.ToString(),
                                            MoveParameters.VmId.ToString(),
                                            (int)MoveParameters.Op);
            }



            // Handles the reply before the UUID is read; new Guid throws if mUuid is null or is
            // not GUID text.
            ProceedProxyReturnValue();

            Guid newGuid = new Guid(uuidReturn.mUuid);

            VDSReturnValue.CreationInfo = new AsyncTaskCreationInfo(newGuid, VdcCommon.AsyncTasks.AsyncTaskType.moveImage, MoveParameters.StoragePoolId);
        }
    }

}
