/*
 * Powers down a VM identified by its id string and returns the full VmDynamic built from the
 * reply's VM entry, not just its status as the pause command does.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Power down a virtual machine
    /// </summary>
    internal class PowerDownVDSCommand : VmReturnVdsBrokerCommand
    {
        public PowerDownVDSCommand(VdsAndVmIDVDSParametersBase parameters)
            : base(parameters) { }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.powerDown(mVmId.ToString());
            //Invoke return value
            ProceedProxyReturnValue();
            ReturnValue = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm);
        }
    }
}
