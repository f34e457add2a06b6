/*
 * Asks the IRS proxy which storage domains in a pool hold a given image group and returns their
 * ids as a List<Guid>. The raw reply is kept in _result so that the ReturnStatus and
 * ReturnValueFromBroker overrides can hand it to the base command.
 */
using System;
using System.Linq;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;
using VdcCommon.VDSCommands;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    class GetImageDomainsListVDSCommand : IrsBrokerCommand
    {
        private StorageDomainGuidListReturnForXmlRpc _result;

        internal GetImageDomainsListVDSCommand(GetImageDomainsListVDSCommandParameters parameters)
                : base(parameters)
        {
        }

        private GetImageDomainsListVDSCommandParameters GetParameters
        {
            get
            {
                return Parameters as GetImageDomainsListVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            _result = IrsProxy.getImageDomainsList(GetParameters.StoragePoolId.ToString(), GetParameters.ImageGroupId.ToString());
            ProceedProxyReturnValue();
            // Each GUID string becomes a Guid, in reply order; text that is not a GUID makes new
            // Guid throw.
            ReturnValue = _result.mStorageDomainGuidList.Select(a => new Guid(a)).ToList();
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
