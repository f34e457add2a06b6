/*
 * Runs the storage-side getVmsList call for one storage pool and domain and hands back the vmlist
 * member of the reply unchanged. It takes the same parameter type as the info command but uses
 * only the two ids, so any VmIdList is ignored. The reply is kept in _vmsList, which ReturnStatus
 * and ReturnValueFromBroker read after execution.
 */
namespace VdsBroker
{
    /// <summary>
    /// Get Vms List broker command
    /// </summary>
    internal class GetVmsListVDSCommand : IrsBrokerCommand
    {
        #region Private Fields
        /// <summary>
        /// Response
        /// </summary>
        private GetVmsListReturnForXmlRpc _vmsList;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Ctr'
        /// </summary>
        /// <param name="parameters"></param>
        internal GetVmsListVDSCommand(VdcCommon.VDSCommands.GetVmsInfoVDSCommandParameters parameters):base(parameters)
        {
        }

        #endregion Constructors

        #region Properties

        private VdcCommon.VDSCommands.GetVmsInfoVDSCommandParameters GetVmsInfoParameters
        {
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

            // Both ids are sent as their Guid string form.
            _vmsList = IrsProxy.getVmsList(storagePoolId, storageDomainId);

            // The reply goes through ProceedProxyReturnValue before vmlist is exposed as the
            // result, with no conversion.
            ProceedProxyReturnValue();
            ReturnValue = _vmsList.vmlist;
        }

        /// <summary>
        /// Return Status
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            // Valid only after ExecuteIrsBrokerCommand has stored a reply.
            get { return _vmsList.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _vmsList; }
        }
    }
}
