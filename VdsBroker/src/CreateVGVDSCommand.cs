/*
 * Asks the host to create a volume group for a storage domain from the given device list and
 * returns the uuid the host reports. The status and the value both come from the stored _result,
 * so it must be set before ProceedProxyReturnValue runs.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class CreateVGVDSCommand : VdsBrokerCommand
    {
        private OneUuidReturnForXmlRpc _result;
        internal CreateVGVDSCommand(CreateVGVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private CreateVGVDSCommandParameters CreateParameters
        {
            get { return Parameters as CreateVGVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            
                _result = Broker.createVG(CreateParameters.StorageDomainId.ToString(), CreateParameters.DeviceList.ToArray());
                ProceedProxyReturnValue();
                // The uuid is read only after the status has been processed.
                ReturnValue = _result.mUuid;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get
            {
                return _result;
            }
        }
    }
}
