/*
 * Passes the pool id as a string and the description unchanged to the storage proxy. It stores the
 * reply in the inherited status field and then calls ProceedProxyReturnValue to handle that reply.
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
    /// Sets a storage pool's description. Only the pool id and text are sent.
    /// </summary>
    internal class SetStoragePoolDescriptionVDSCommand : IrsBrokerCommand
    {

        internal SetStoragePoolDescriptionVDSCommand(SetStoragePoolDescriptionVDSCommandParameters parameters)
            : base(parameters) { }

        private SetStoragePoolDescriptionVDSCommandParameters SetParameters
        {
            get
            {
                // If Parameters held another type, this cast would yield null, and the failure
                // would show up as an exception in ExecuteIrsBrokerCommand rather than here.
                return Parameters as SetStoragePoolDescriptionVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            status = IrsProxy.setStoragePoolDescription(SetParameters.StoragePoolId.ToString(), SetParameters.Description);
            ProceedProxyReturnValue();
        }
    }
}
