/*
 * Lists the volume ids in one image group through IrsProxy.getVolumesList. It checks the reply
 * status and returns the ids as Guids. Both overrides point the base class at uuidListReturn, so
 * the status check and the logging read this reply.
 */
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class ListImageIdsVDSCommand : IrsBrokerCommand
    {
        UuidListReturnForXmlRpc uuidListReturn;

        internal ListImageIdsVDSCommand(ListImageIdsVDSCommandParameters parameters) : base(parameters)
        {
        }

        ListImageIdsVDSCommandParameters ListParameters
        {
            get { return Parameters as ListImageIdsVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            uuidListReturn = IrsProxy.getVolumesList(ListParameters.StorageDomainId.ToString(),
                ListParameters.StoragePoolId.ToString(),
                ListParameters.ImageGroupId.ToString());

            ProceedProxyReturnValue();
            // This runs only after the status check has returned, and converts each id string with
            // the inherited convertStringGuidArray.
            ReturnValue = convertStringGuidArray(uuidListReturn.mUuidList);
        }

        protected override object ReturnValueFromBroker
        {
            get { return uuidListReturn; }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return uuidListReturn.mStatus; }
        }
    }
}
