/*
 * Passes the domain id as a string and the description text as given to the storage proxy. It
 * keeps the reply in the inherited status field and then calls ProceedProxyReturnValue so the
 * reply is handled before the command returns.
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
    /// Sets a storage domain's description. Only the domain id is sent, with no pool.
    /// </summary>
    internal class SetStorageDomainDescriptionVDSCommand : IrsBrokerCommand
    {
        internal SetStorageDomainDescriptionVDSCommand(SetStorageDomainDescriptionVDSCommandParameters parameters)
            : base(parameters) { }

        private SetStorageDomainDescriptionVDSCommandParameters SetParameters
        {
            get
            {
                return Parameters as SetStorageDomainDescriptionVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // The description is sent as it stands, with no trimming or null check in this
            // command.
            status = IrsProxy.setStorageDomainDescription(SetParameters.StorageDomainId.ToString(), SetParameters.Description);
            ProceedProxyReturnValue();
        }
    }
}
