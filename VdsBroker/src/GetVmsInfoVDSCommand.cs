/*
 * Runs the storage-side getVmsInfo call for one storage pool and domain, optionally narrowed to
 * given VM ids, and turns the reply into a list of strings. The inherited execution flow calls
 * ExecuteIrsBrokerCommand, which stores the proxy reply in _vmsInfo. ReturnStatus and
 * ReturnValueFromBroker then read that same field, so they only have data once a call has been
 * made.
 */
namespace VdsBroker
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Get Vms Info broker command
    /// </summary>
    internal class GetVmsInfoVDSCommand : IrsBrokerCommand
    {
        #region Private Fields
        /// <summary>
        /// Response
        /// </summary>
        private GetVmsInfoReturnForXmlRpc _vmsInfo;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Ctr'
        /// </summary>
        /// <param name="parameters"></param>
        internal GetVmsInfoVDSCommand(VdcCommon.VDSCommands.GetVmsInfoVDSCommandParameters parameters):base(parameters)
        {
        }

        #endregion Constructors

        #region Properties

        private VdcCommon.VDSCommands.GetVmsInfoVDSCommandParameters GetVmsInfoParameters
        {
            // The as cast returns null when Parameters holds some other type.
            get { return Parameters as VdcCommon.VDSCommands.GetVmsInfoVDSCommandParameters; }
        }

        #endregion

        /// <summary>
        /// Execute request
        /// </summary>
        protected override void ExecuteIrsBrokerCommand()
        {
            string storagePoolId = GetVmsInfoParameters.StoragePoolId.ToString();
            string storageDomainId = GetVmsInfoParameters.StorageDomainId.ToString();

            // A null VmIdList is sent as an empty array rather than null.
            List<string> vmIdList = new List<string>();
            if (GetVmsInfoParameters.VmIdList != null)
            {
                foreach (Guid guid in GetVmsInfoParameters.VmIdList)
                {
                    vmIdList.Add(guid.ToString());
                }
            }

            _vmsInfo = IrsProxy.getVmsInfo(storagePoolId, storageDomainId, vmIdList.ToArray());

            // The reply is passed to ProceedProxyReturnValue before its vmlist is read.
            ProceedProxyReturnValue();
            {
                // Only the values of the vmlist struct are kept, each turned into a string by
                // ToString. The keys are dropped, and the order follows the struct's key
                // enumeration.
                CookComputing.XmlRpc.XmlRpcStruct xrvmsInfoStruct = _vmsInfo.vmlist;
                List<string> xmlVmsListResult = new List<string>();
                foreach (string key in xrvmsInfoStruct.Keys)
                {
                    xmlVmsListResult.Add(xrvmsInfoStruct[key].ToString());
                }

                ReturnValue = xmlVmsListResult;
            }
        }

        /// <summary>
        /// Return Status
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            // Reads the field set by ExecuteIrsBrokerCommand.
            get { return _vmsInfo.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _vmsInfo; }
        }
    }
}
