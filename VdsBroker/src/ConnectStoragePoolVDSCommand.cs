/*
 * Asks the host, through Broker.connectStoragePool, to connect to a storage pool. It sends the
 * pool id twice, the SPM id, the master domain id and the master version from the parameters. An
 * overridden ProceedProxyReturnValue then lets a short set of error codes through to the base
 * handling and turns every other code into a failure.
 */
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;

namespace VdsBroker
{
    class ConnectStoragePoolVDSCommand : VdsBrokerCommand
    {
        internal ConnectStoragePoolVDSCommand(ConnectStoragePoolVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private ConnectStoragePoolVDSCommandParameters ConnectParameters
        {
            get { return Parameters as ConnectStoragePoolVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
           status = Broker.connectStoragePool(ConnectParameters.StoragePoolId.ToString(),ConnectParameters.VdsSpmId,ConnectParameters.StoragePoolId.ToString(),
                ConnectParameters.MasterDomainId.ToString(), ConnectParameters.MasterVersion);
           ProceedProxyReturnValue();
            
        }

        /// <summary>
        /// Procced Proxy return value without init error
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcBllErrors ret = GetReturnValueFromStatus(ReturnStatus);
            // Done, StoragePoolWrongMaster, StoragePoolUnknown and SpmStopError are not failures
            // here; they break out of the switch and reach the base handling below.
            switch (ret)
            {
                case VdcBllErrors.Done:
                case VdcBllErrors.StoragePoolWrongMaster:
                case VdcBllErrors.StoragePoolUnknown:
                case VdcBllErrors.SpmStopError:
                    break;
                default:
                    // Any other code fails the command and records the matching VDS error,
                    // returning before base.ProceedProxyReturnValue is reached.
                    VDSReturnValue.Succeeded = false;
                    InitializeVdsError(ret);
                    return;
            }

            base.ProceedProxyReturnValue();

        }
    }
}
