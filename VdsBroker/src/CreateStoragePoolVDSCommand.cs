/*
 * Asks the host to create a storage pool, sending the pool's type, id, name, master domain and
 * every domain id as strings. Lock and lease settings are read from Config at call time and sent
 * along with them. An overridden ProceedProxyReturnValue singles out StoragePoolAlreadyExists,
 * failing the command with the host's own message. Every other status goes on to the base
 * handling, followed by InitializeVdsError.
 */
using System;
using System.Linq;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcUtils;
using VdcCommon.VDSCommands;
using Errors = VdcCommon.Errors;

namespace VdsBroker
{
    class CreateStoragePoolVDSCommand : VdsBrokerCommand
    {
        internal CreateStoragePoolVDSCommand(CreateStoragePoolVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private CreateStoragePoolVDSCommandParameters CreateParameters
        {
            get { return Parameters as CreateStoragePoolVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            

                // Each Guid in DomainsIdList becomes its string form, in list order, for the
                // broker's array argument; an empty list sends an empty array.
                string[] domainList = CreateParameters.DomainsIdList.ConvertAll<string>(delegate(Guid a) { return a.ToString(); } ).ToArray();
                    status = Broker.createStoragePool((int)CreateParameters.StorageType, CreateParameters.StoragePoolId.ToString(), CreateParameters.StoragePoolName, CreateParameters.MasterDomainId.ToString(),domainList,
                                                      CreateParameters.MasterVersion, Config.GetValue<string>(ConfigValues.LockPolicy), Config.GetValue<int>(ConfigValues.LockRenewalIntervalSec),
                                                      Config.GetValue<int>(ConfigValues.LeaseTimeSec), Config.GetValue<int>(ConfigValues.IoOpTimeoutSec), Config.GetValue<int>(ConfigValues.LeaseRetries)
                                                    );
                ProceedProxyReturnValue();
            
        }

        /// <summary>
        /// Procced Proxy return value without init error
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            Errors.VdcBllErrors ret = GetReturnValueFromStatus(ReturnStatus);
            // For an existing pool the error is built here from ReturnStatus.mMessage and the
            // method returns early, so neither the base handling nor InitializeVdsError runs.
            if (ret == Errors.VdcBllErrors.StoragePoolAlreadyExists)
            {
                VDSReturnValue.Succeeded = false;
                VDSReturnValue.VdsError = new Errors.VDSError(){Code = Errors.VdcBllErrors.StoragePoolAlreadyExists,Message = ReturnStatus.mMessage};
                return;
            }
            base.ProceedProxyReturnValue();
            InitializeVdsError(ret);
        }
    }
}
