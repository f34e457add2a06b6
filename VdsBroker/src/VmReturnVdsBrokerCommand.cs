/*
 * Base for VM commands whose reply is a OneVmReturnForXmlRpc. Subclasses call the broker with
 * mVmId and store the reply in mVmReturn, and the status and raw value are read back from that
 * field.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    /// <summary>
    /// A base abstract class for Vm commands returning a "OneVmReturnForXmlRrpc" structure..
    /// </summary>
    internal abstract class VmReturnVdsBrokerCommand : VdsBrokerCommand
    {
        #region Protected Members
        protected OneVmReturnForXmlRpc mVmReturn = null;
        protected Guid mVmId = Guid.Empty;
        #endregion

        internal VmReturnVdsBrokerCommand(VdsAndVmIDVDSParametersBase parameters) : base(parameters)
        {
            mVmId = parameters.VmId;
        }

        /// <summary>
        /// Lets a caller whose parameters carry no VM id pass one explicitly.
        /// </summary>
        internal VmReturnVdsBrokerCommand(VdsIdVDSCommandParametersBase parameters, Guid vmId) : base(parameters)
        {
            mVmId = vmId;
        }
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return mVmReturn.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return mVmReturn; }
        }
    }
}
