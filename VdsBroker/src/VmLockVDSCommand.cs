/*
 * Sends a desktop lock request for one VM, identified by the VM id captured in the constructor,
 * and keeps the broker's reply in status; no return value is set.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class VmLockVDSCommand : VdsBrokerCommand
    {
        #region Private Members
        private Guid mVmId;       
        #endregion
        internal VmLockVDSCommand(VmLockVDSCommandParameters parameters)
            : base(parameters)
        {
            this.mVmId = parameters.VmId;
        }
        #region Public Methods
        protected override void ExecuteVdsBrokerCommand()
        {
            //Invoke return value
            status = Broker.desktopLock(mVmId.ToString());
            ProceedProxyReturnValue();
        }
        #endregion

    }//VmLockVDSCommand class
}
