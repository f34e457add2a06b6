/*
 * Extends a storage domain in a pool with the given device list through the IRS proxy. It replaces
 * the shared status handling so that one error code is treated differently.
 */
using System.Linq;
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    internal class ExtendStorageDomainVDSCommand : IrsBrokerCommand
    {
        internal ExtendStorageDomainVDSCommand(ExtendStorageDomainVDSCommandParameters parameters)
            : base(parameters) { }

        private ExtendStorageDomainVDSCommandParameters ExtendParameters
        {
            get
            {
                return Parameters as ExtendStorageDomainVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            status = IrsProxy.extendStorageDomain(ExtendParameters.StorageDomainId.ToString(), ExtendParameters.StoragePoolId.ToString(), ExtendParameters.DeviceList.ToArray());
            ProceedProxyReturnValue();
        }

        #region protected methods overriding
        /// <summary>
        /// Maps the reply status to a VdcBllErrors code first. A StorageDomainAPLConflict only
        /// marks the return value as failed and skips both the base handling and
        /// InitializeVdsError. Any other code goes through the base handling and then
        /// InitializeVdsError with that code.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcBllErrors CSActionRet = GetReturnValueFromStatus(this.ReturnStatus);
            if (CSActionRet == VdcBllErrors.StorageDomainAPLConflict)
            {
                this.VDSReturnValue.Succeeded = false;
            }
            else
            {
                base.ProceedProxyReturnValue();
                InitializeVdsError(CSActionRet);
            }
        }
        #endregion
    }
}
