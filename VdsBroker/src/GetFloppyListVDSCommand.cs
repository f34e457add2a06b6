/*
 * Returns the floppy image names for a storage pool as a List<string>, or an empty list when the
 * current IRS proxy data is not valid.
 */
using System.Collections.Generic;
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
    /// Reuses the ISO command's shape but calls the floppy list on the storage proxy directly. It
    /// calls ProceedProxyReturnValue here to check the returned status.
    /// </summary>
    internal class GetFloppyListVDSCommand : GetIsoListVDSCommand
    {
        #region Field
        /// <summary>
        /// Holds the latest proxy reply, which both overrides below read. It stays unset when the
        /// proxy data is invalid, because the proxy is not called in that case.
        /// </summary>
        protected IsoListReturnForXmlRpc _isoList;
        #endregion

        internal GetFloppyListVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters) { }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.IsValid)
            {
                _isoList = IrsProxy.getFloppyList(((IrsBaseVDSCommandParameters)Parameters).StoragePoolId.ToString());
                ProceedProxyReturnValue();
                // The names are copied into a new list, so later changes to the reply array do not
                // reach ReturnValue.
                ReturnValue = new List<string>(_isoList.mVMList);
            }
            else
            {
                ReturnValue = new List<string>();
            }
        }

        #region protected properties overriding

        protected override object ReturnValueFromBroker
        {
            get { return _isoList; }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _isoList.mStatus; }
        }
        #endregion
    }
}
