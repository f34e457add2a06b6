/*
 * Resets a VM on its host. The reply's VM entry is turned into a VmDynamic record, which becomes
 * the return value after ProceedProxyReturnValue has run.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Reset a virtual machine
    /// </summary>
    internal class ResetVDSCommand : VmReturnVdsBrokerCommand
    {
        public ResetVDSCommand(VdsAndVmIDVDSParametersBase parameters)
            : base(parameters) { }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.reset(mVmId.ToString());//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
            ReturnValue = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm);
        }
    }
}
