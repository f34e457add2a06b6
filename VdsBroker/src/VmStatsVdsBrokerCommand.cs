/*
 * Base for VM statistics queries. Subclasses store the broker's VMInfoListReturnForXmlRpc in
 * mVmListReturn, and ReturnStatus and ReturnValueFromBroker read from that field, so it must be
 * set before they are used.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// A base abstract class for Vm commands returning a "VMInfoListReturnForXmlRpc" structure..
    /// </summary>
    internal abstract class VmStatsVdsBrokerCommand : VdsBrokerCommand
    {
        #region Protected Members
        protected VMInfoListReturnForXmlRpc mVmListReturn = null;
        #endregion

        public VmStatsVdsBrokerCommand(VdcCommon.VDSCommands.VdsIdVDSCommandParametersBase parameters)
            : base(parameters) { }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return mVmListReturn.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return mVmListReturn; }
        }
    }
}
