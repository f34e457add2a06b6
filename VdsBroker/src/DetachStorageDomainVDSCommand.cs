/*
 * Chooses between two proxy calls by the Force flag. A normal detach sends the domain, pool,
 * master domain id and master version, while a forced detach sends only the domain and pool ids.
 * Both paths keep the reply in the inherited status field and then run ProceedProxyReturnValue.
 * Only the forced path catches exceptions, logs them and marks the result unsuccessful.
 */
using System;
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    /// <summary>
    /// Detaches a domain from a pool. A forced detach never throws, and a normal detach behaves
    /// like other commands.
    /// </summary>
    internal class DetachStorageDomainVDSCommand : IrsBrokerCommand
    {

        internal DetachStorageDomainVDSCommand(DetachStorageDomainVDSCommandParameters parameters)
            : base(parameters) { }

        private DetachStorageDomainVDSCommandParameters DetachParameters
        {
            get
            {
                return Parameters as DetachStorageDomainVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (DetachParameters.Force)
            {
                try
                {
                    // The forced variant takes no master domain or version.
                    this.status = IrsProxy.forcedDetachStorageDomain(DetachParameters.StorageDomainId.ToString(), DetachParameters.StoragePoolId.ToString());
                    ProceedProxyReturnValue();
                }
                catch (Exception ex)
                {
                    // Any exception from the forced call or from ProceedProxyReturnValue ends up
                    // here. The reply is printed first, then the error is logged with both ids,
                    // and Succeeded is set to false instead of rethrowing.
                    PrintReturnValue();
                    QLogger.Instance.ErrorFormat("Could not force detach domain {0} on pool {1}. error: {2}", DetachParameters.StorageDomainId, DetachParameters.StoragePoolId, ex.ToString());
                    VDSReturnValue.Succeeded = false;
                }
            }
            else
            {
                this.status = IrsProxy.detachStorageDomain(DetachParameters.StorageDomainId.ToString(), DetachParameters.StoragePoolId.ToString(), DetachParameters.MasterStorageDomainId.ToString(), DetachParameters.MasterVersion);
                ProceedProxyReturnValue();
            }
        }
    }
}
