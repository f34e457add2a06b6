/*
 * Pauses a VM on its host and returns only the status field of the VM dynamic data built from the
 * reply. The power-down, reset and resume commands return the whole record instead.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Pause a virtual machine
    /// </summary>
    internal class PauseVDSCommand : VmReturnVdsBrokerCommand
    {
        internal PauseVDSCommand(PauseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.pause(mVmId.ToString());//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
            ReturnValue=VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm).status;
        }
    }
}
