/*
 * Activates a storage domain in a storage pool through the IRS proxy and returns the domain's
 * storage status. The whole XML-RPC reply is kept in _result, so the ReturnStatus and
 * ReturnValueFromBroker overrides can read it once ExecuteIrsBrokerCommand has run.
 */
using CookComputing.XmlRpc;
using System.ServiceModel;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    internal class ActivateStorageDomainVDSCommand : IrsBrokerCommand
    {
        #region temp properties and vars
        private StorageStatusReturnForXmlRpc _result;
        #endregion

        internal ActivateStorageDomainVDSCommand(ActivateStorageDomainVDSCommandParameters parameters)
            : base(parameters) { }

        private ActivateStorageDomainVDSCommandParameters ActivateParameters
        {
            get
            {
                return Parameters as ActivateStorageDomainVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            // Each call replaces whatever reply _result held before.
            _result = IrsProxy.activateStorageDomain(ActivateParameters.StorageDomainId.ToString(), ActivateParameters.StoragePoolId.ToString());
            ProceedProxyReturnValue();
            // Only the mStorageStatus part of the reply becomes the command's result, and it is
            // set only after the status check call returns.
            ReturnValue = _result.mStorageStatus;
        }

        #region protected properties overriding
        /// <summary>
        /// Reads the latest reply, so it has meaning only after ExecuteIrsBrokerCommand has filled
        /// _result.
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }

        }
        #endregion
    }
}
