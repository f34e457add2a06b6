/*
 * Asks the host to validate the storage domain whose id is given in the parameters, sent as a
 * string. The returned status goes to the inherited ProceedProxyReturnValue, and no other result
 * is set.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class ValidateStorageDomainVDSCommand : VdsBrokerCommand
    {
        internal ValidateStorageDomainVDSCommand(ValidateStorageDomainVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private ValidateStorageDomainVDSCommandParameters ValidateParameters
        {
            get { return Parameters as ValidateStorageDomainVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                status = Broker.validateStorageDomain(ValidateParameters.StorageDomainId.ToString());
                ProceedProxyReturnValue();
            
        }
    }
}
