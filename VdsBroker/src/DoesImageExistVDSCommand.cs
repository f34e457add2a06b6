/*
 * Checks whether a volume exists by calling getVolumeInfo and turning a failed status into a false
 * result instead of an error. It reuses GetImageInfoVDSCommand's ProceedProxyReturnValue, which
 * throws IRSErrorException for any status other than Done, and that exception is caught here. It
 * does not build a DiskImage.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon.Errors;
using VdcUtils;
using VdcCommon.Interfaces;

namespace VdsBroker
{
    internal class DoesImageExistVDSCommand : GetImageInfoVDSCommand
    {
        internal DoesImageExistVDSCommand(GetImageInfoVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        GetImageInfoVDSCommandParameters InfoParameters
        {
            get { return Parameters as GetImageInfoVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The reply is stored in the inherited imageInfoReturn field, because the overridden
            // ReturnStatus reads its mStatus.
            imageInfoReturn = IrsProxy.getVolumeInfo(InfoParameters.StorageDomainId.ToString(), InfoParameters.StoragePoolId.ToString(), InfoParameters.ImageGroupId.ToString(), InfoParameters.ImageId.ToString());
            try
            {
                ProceedProxyReturnValue();
            }
            catch (IRSErrorException)
            {
                QLogger.Instance.WarnFormat("IrsBrokerCommand::DoesImageExistVDSCommand::ExecuteIrsBrokerCommand: getImageInfo on {0} threw an exception - assuming image doesn't exist.", InfoParameters.ImageId);
                ReturnValue = false; // a missing image is not an exceptional event, so no exception is thrown
                return;
            }
            // This is reached only when the status was Done.
            ReturnValue = true; 
        }

    }
}
