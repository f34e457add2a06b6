/*
 * Asks the host to format the storage domain whose id is given in the parameters, sending the id
 * as a string. The returned status goes to the inherited ProceedProxyReturnValue, and no other
 * result is set.
 */
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class FormatStorageDomainVDSCommand : VdsBrokerCommand
    {
        internal FormatStorageDomainVDSCommand(FormatStorageDomainVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private FormatStorageDomainVDSCommandParameters FormatParameters
        {
            get { return Parameters as FormatStorageDomainVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                status = Broker.formatStorageDomain(FormatParameters.StorageDomainId.ToString());
                ProceedProxyReturnValue();
            
        }
    }
}
