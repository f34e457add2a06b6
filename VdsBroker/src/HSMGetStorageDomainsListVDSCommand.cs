/*
 * Asks the host for the ids of storage domains that match a pool, domain type, storage type and
 * path, and returns them as a list of Guid. The reply is kept in _result so the ReturnStatus
 * override can expose its status before the list is read.
 */
using System;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class HSMGetStorageDomainsListVDSCommand : VdsBrokerCommand
    {
        private StorageDomainListReturnForXmlRpc _result;
        internal HSMGetStorageDomainsListVDSCommand(HSMGetStorageDomainsListVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMGetStorageDomainsListVDSCommandParameters GetParameters
        {
            get { return Parameters as HSMGetStorageDomainsListVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                // A null Path is sent as an empty string, and both enums are sent as integers.
                _result = Broker.getStorageDomainsList(GetParameters.StoragePoolId.ToString(), (int)GetParameters.StorageDomainType, (int)GetParameters.StorageType, GetParameters.Path ?? string.Empty);
                ProceedProxyReturnValue();
                List<Guid> guids = new List<Guid>();
                foreach (string str in _result.mStorageDomainList)
                {
                    // Each returned string must be a valid Guid, or the Guid constructor throws
                    // FormatException, which is not caught here.
                    guids.Add(new Guid(str));
                }
                ReturnValue = guids;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
