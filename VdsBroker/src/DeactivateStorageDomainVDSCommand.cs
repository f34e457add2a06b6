/*
 * Deactivates a storage domain in a pool through the IRS proxy. Along with the domain and pool
 * ids, it passes the master storage domain id and master version. The call yields only a status,
 * so no ReturnValue is set.
 */
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    internal class DeactivateStorageDomainVDSCommand : IrsBrokerCommand
    {
        internal DeactivateStorageDomainVDSCommand(DeactivateStorageDomainVDSCommandParameters parameters)
            : base(parameters) { }

        private DeactivateStorageDomainVDSCommandParameters DeactivateParameters
        {
            get
            {
                return Parameters as DeactivateStorageDomainVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The reply goes into the inherited status field before ProceedProxyReturnValue is
            // called to handle it.
            status = IrsProxy.deactivateStorageDomain(DeactivateParameters.StorageDomainId.ToString(), DeactivateParameters.StoragePoolId.ToString(), DeactivateParameters.MasterStorageDomainId.ToString(), DeactivateParameters.MasterVersion);
            ProceedProxyReturnValue();
        }
    }
}
