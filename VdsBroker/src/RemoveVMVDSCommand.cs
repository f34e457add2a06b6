/*
 * Removes a VM through the IRS proxy for a storage pool, choosing the proxy call by whether a
 * storage domain is given, and then handles the reply.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using System;
using XmlRpcVmList = CookComputing.XmlRpc.XmlRpcStruct;

namespace VdsBroker
{
    class RemoveVMVDSCommand : IrsBrokerCommand
    {
        internal RemoveVMVDSCommand(RemoveVMVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private RemoveVMVDSCommandParameters RemoveParameters
        {
            get
            {
                return Parameters as RemoveVMVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // A StorageDomainId of Guid.Empty means no domain was given, so plain removeVM is
            // used; any other id selects removeVMInImportExport, which also receives that domain
            // id.
            if (RemoveParameters.StorageDomainId == Guid.Empty)
                status = IrsProxy.removeVM(IrsBaseVDSCommandParametersValue.StoragePoolId.ToString(),
                                            RemoveParameters.VmGuid.ToString());
            else
                status = IrsProxy.removeVMInImportExport(IrsBaseVDSCommandParametersValue.StoragePoolId.ToString(),
                                            RemoveParameters.VmGuid.ToString(),
                                            RemoveParameters.StorageDomainId.ToString());

            ProceedProxyReturnValue();
        }
    }
}
