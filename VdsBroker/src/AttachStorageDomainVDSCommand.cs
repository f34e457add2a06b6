/*
 * Sends the domain and pool ids to the storage proxy as strings and keeps the reply in the
 * inherited status field. It then calls ProceedProxyReturnValue at once, so the reply is handled
 * before the command returns.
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
    /// <summary>
    /// Attaches a domain to a pool. Success is judged only from the returned status.
    /// </summary>
    internal class AttachStorageDomainVDSCommand : IrsBrokerCommand
    {
        internal AttachStorageDomainVDSCommand(AttachStorageDomainVDSCommandParameters parameters)
            : base(parameters) { }

        private AttachStorageDomainVDSCommandParameters AttachParameters
        {
            get
            {
                // If Parameters held another type, the as cast would give null, and the first
                // member access in ExecuteIrsBrokerCommand would then throw.
                return Parameters as AttachStorageDomainVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            status = IrsProxy.attachStorageDomain(AttachParameters.StorageDomainId.ToString(), AttachParameters.StoragePoolId.ToString());
            ProceedProxyReturnValue();
        }
    }
}
