/*
 * Sets the description of one volume through IrsProxy.setVolumeDescription and then checks the
 * returned status. No value is returned beyond that status.
 */
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class SetImageDescriptionVDSCommand : IrsBrokerCommand
    {
        internal SetImageDescriptionVDSCommand(SetImageDescriptionVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        SetImageDescriptionVDSCommandParameters SetParameters
        {
            get { return Parameters as SetImageDescriptionVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The reply goes into the inherited status field, which ProceedProxyReturnValue then
            // checks.
            status = IrsProxy.setVolumeDescription(
                SetParameters.StorageDomainId.ToString(),
                SetParameters.StoragePoolId.ToString(),
                SetParameters.ImageGroupId.ToString(),
                SetParameters.ImageId.ToString(),
                SetParameters.Description
                );

            ProceedProxyReturnValue();
        }

    }
}
