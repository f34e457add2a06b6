/*
 * Asks the host to create a storage domain via Broker.createStorageDomain, sending the domain's
 * id, name, storage type and domain type together with the caller's Args. The returned status goes
 * through the inherited ProceedProxyReturnValue, and nothing beyond that status is returned.
 */
using CookComputing.XmlRpc;
using VdcDAL;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class CreateStorageDomainVDSCommand : VdsBrokerCommand
    {
        internal CreateStorageDomainVDSCommand(CreateStorageDomainVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private CreateStorageDomainVDSCommandParameters CreateParameters
        {
            get { return Parameters as CreateStorageDomainVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                // Both enum fields are cast to int because the broker call takes their numeric
                // values.
                status = Broker.createStorageDomain((int)CreateParameters.StorageDomain.storage_type,
                                                    CreateParameters.StorageDomain.id.ToString(),
                                                    CreateParameters.StorageDomain.storage_name, CreateParameters.Args, (int)CreateParameters.StorageDomain.storage_domain_type);
                ProceedProxyReturnValue();
            
        }
    }
}
