/*
 * Resumes a VM by id and returns the full VmDynamic built from the reply's VM entry. The id comes
 * from mVmId, which VmReturnVdsBrokerCommand sets in its constructor.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Resume a virtual machine
    /// </summary>
    internal class ResumeBrokerVDSCommand : VmReturnVdsBrokerCommand
    {
        internal ResumeBrokerVDSCommand(VdsAndVmIDVDSParametersBase parameters)
            : base(parameters){}

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.resume(mVmId.ToString());//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
            ReturnValue = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm);
        }
    }
}
